using UnityEngine;
using UnityEngine.UI;

public class JobItemButton : MonoBehaviour
{
	// Image Component is created seperately from button, because we want to scale button dynamically to image size and the two would otherwise interfer
	public Button								buttonComponent;
	public Image								iconImage;

	private JobItem								item;
	private JobItemScrollList					scrollList;
	private int									jobItemListIndex;
    
	void Start()
	{
		RectTransform buttonTransform = GetComponent<RectTransform>();
		// SetParent keeps the world scale and can alter localScale, so it is reset to 1 here.
		buttonTransform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		// bind click function (we could do that on the button component in prefab as well)
		buttonComponent.onClick.AddListener(HandleClick);
	}
	
	public void Setup (JobItem currentItem, JobItemScrollList currentScrollList, int jobItemListIdx)
	{

		item = currentItem;
		iconImage.sprite = item.icon;
		scrollList = currentScrollList;
		jobItemListIndex = jobItemListIdx;
	}

	public void HandleClick()
	{
		// transfer item to other list
		scrollList.TryTransferItemToOtherScrollList(item);
	}
}
