/*
 * Marks a UI slot that shows one boost item, together with its on-wall flag; Start records the
 * parent RectTransform and the sprite size of the parent image.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostItemPlaceholder : MonoBehaviour {

	public static float refWidth = 720.0f;
	public static float refHeight = 919.0f;
    
	public bool					isOnWall;
	public Image				boostItemImage;
	protected RectTransform		rectTrafo;
	protected RectTransform		parentTrafo;
	protected float							adminImageWidth;
	protected float							adminImageHeight;

	// Use this for initialization
	void Awake () {
		boostItemImage = GetComponent<Image>();        
	}

	void Start () {
		rectTrafo = GetComponent<RectTransform>();
		
		RectTransform[]	parentTrafos = GetComponentsInParent<RectTransform>();
		// GetComponentsInParent lists this object's own component first, so index 1 is the nearest
		// ancestor's.
		parentTrafo = parentTrafos[1];

		Image[] images = GetComponentsInParent<Image>();
		adminImageWidth = images[1].sprite.rect.width;
		adminImageHeight = images[1].sprite.rect.height;
	}
}
