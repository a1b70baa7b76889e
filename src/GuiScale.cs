/*
 * Rescales every child GUITexture inset and every GUIText offset and font size from an 800x480
 * reference layout to the current screen, once at Start.
 */
using UnityEngine;

public class GuiScale : MonoBehaviour
{
    private int idx;
    private int fsize;
    
    void Start()
    {
        var x_scale = Screen.width / 800.0f;
        var y_scale = Screen.height / 480.0f;
        
        var items = gameObject.GetComponentsInChildren<GUITexture>();
        foreach (GUITexture item in items)
        {
			float xx	= item.pixelInset.x * x_scale;
			float yy	= item.pixelInset.y * y_scale;
			float width	= item.pixelInset.width * x_scale;
			float height= item.pixelInset.height * y_scale;
			
			item.pixelInset = new Rect(xx, yy, width, height);
        }
            
        var texts = gameObject.GetComponentsInChildren<GUIText>();
        foreach (var item in texts)
        {
			float xx 			= item.pixelOffset.x* x_scale;
			float yy 			= item.pixelOffset.y * y_scale;
			item.pixelOffset 	= new Vector2(xx, yy);
			
			
			// Font size follows only the horizontal scale and rounds down: size 20 on a 1200-wide
			// screen becomes floor(20*1.5) = 30.
			fsize				= Mathf.FloorToInt(item.fontSize * x_scale);
			item.fontSize	 	= fsize;
        }
    }
}
