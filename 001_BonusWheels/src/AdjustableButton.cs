/*
 * Runs an NGUI button whose background and collider are sized from one size value, with a numeric
 * notification bubble and a detail label. A caller such as a tab controller writes size and then
 * calls OnSizeChange to apply it. The notification and detail setters push their values straight
 * into the labels. ToggleNotificationObject lets a selected tab hide its bubble and later restore
 * it from the stored count.
 */
using UnityEngine;

[RequireComponent(typeof(UIButtonScale))]
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]
public class AdjustableButton : MonoBehaviour{
    [SerializeField] private GameObject background;
    [SerializeField] public UILabel label;
    [SerializeField] private UILabel detailLabel;
    [SerializeField] private GameObject notificationObject;
    [SerializeField] private UILabel notificationLabel;
    
    [SerializeField] public Vector2 size = Vector2.one;
    
    
    private BoxCollider _boxCollider;
    private UISprite _spriteBackground;
    private int _notification;
    private string _detail;
    

    /// <summary>
    /// Looked up once and then cached; RequireComponent makes sure a BoxCollider exists on this
    /// object.
    /// </summary>
    public BoxCollider boxCollider{
        get{ 
            if(!_boxCollider) {
                _boxCollider = this.GetComponent<BoxCollider>();
            }
            return _boxCollider;
        }
    }

    /// <summary>
    /// Null when no background is assigned or the background has no UISprite.
    /// </summary>
    public UISprite spriteBackground
    {
        get
        {
            if (!_spriteBackground && background)
            {
                _spriteBackground = background.GetComponent<UISprite>();
            }
            return _spriteBackground;
        }
    }

    public void ToggleNotificationObject(bool state){
        if(notificationObject == null){ return; }
        // Runs the setter again with the stored count, so the bubble comes back only if that count
        // is above zero.
        if (state) {
            notification = _notification;
        } else {
            NGUITools.SetActive(notificationObject, false);
        }
    }

    public int notification{
        get {
            return _notification;
        }
        set {
            _notification = value;

            // notificationLabel must be assigned whenever notificationObject is. A count of 0 or
            // less hides the bubble, but the label text is still written.
            if (notificationObject){
                notificationLabel.text = _notification.ToString();
                NGUITools.SetActive(notificationObject, _notification > 0);
            }
        }
    }
    public string detail{
		get {
			return _detail;
		}
		set {
			_detail = value;
			
			// A null or empty value is stored, but the label keeps its previous text.
			if (detailLabel && !string.IsNullOrEmpty(_detail)){
				detailLabel.text =_detail;
			}
		}
	}



    private void Start(){
        if (notificationObject) {
            NGUITools.SetActive(notificationObject, false);
        }
    }


    public virtual void OnSizeChange()
    {
        if (background != null)
        {
            // Centres the background and the collider on the button in X and Y, keeping their own
            // Z, then sizes both to size; the collider keeps its existing depth.
            background.transform.localPosition = new Vector3(0, 0, background.transform.localPosition.z);
            background.transform.localScale = size;
        }
        boxCollider.center = new Vector3(0, 0, boxCollider.center.z);
        boxCollider.size = new Vector3(size.x, size.y, boxCollider.size.z);
}
}
