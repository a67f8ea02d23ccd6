/*
 * Snaps the object to the camera's asset pixel grid just before a camera with retroSnap renders
 * it, and restores the true position afterwards. OnWillRenderObject stores the position and writes
 * a rounded one, and OnRenderObject puts the stored one back, so the snapped spot lasts only for
 * that draw.
 */
using UnityEngine;
using UnityEngine.UI;

public class PixelSnap : MonoBehaviour
{
    private Sprite sprite;
    private Vector3 actualPosition;
    private bool shouldRestorePosition;
	
	void Start(){
		// The sprite is cached once; objects without a SpriteRenderer keep it null and snap
		// without pivot correction.
		SpriteRenderer spriteComponent = GetComponent<SpriteRenderer>();

		if (spriteComponent!=null){
			sprite = spriteComponent.sprite;
		}		
	}

	void OnWillRenderObject()
    {
        var cam = Camera.current;

        if (!cam)
            return;
 
		PixelPerfectCamera pixelCamera = cam.GetComponent<PixelPerfectCamera>();
		// Check if it has the component and activate.
		bool retroSnap = (pixelCamera!=null) ? pixelCamera.retroSnap : false;
 
		// Stop here if retrosnap not active.
 		if (!retroSnap)
            return;

        // Set before the move so OnRenderObject restores only frames that were actually snapped.
        shouldRestorePosition = true;
        actualPosition = transform.position;

        // Values do help the pixelation
        float pixelsPerUnit = cam.pixelHeight / (cam.orthographicSize * 2f);
        // pixelsPerUnit above is screen pixels per world unit, e.g. 720 pixels over an
        // orthographic size of 5 gives 72.
        float unitsPerPixel = 1f / pixelsPerUnit;

		Vector2 camPosition = cam.transform.position;
		Vector2 actualObjectPosition = actualPosition;
 
		Vector2 camOffset = actualObjectPosition - camPosition;

		Vector2 unityBugsOffset = new Vector2(0.0f, 0.0f);
		// An odd screen width or height shifts the grid by half a pixel.
		unityBugsOffset.x = ((cam.pixelWidth % 2) != 0) ? 0.5f : 0.0f;
		unityBugsOffset.y = ((cam.pixelHeight % 2) != 0) ? 0.5f : 0.0f;

		Vector2 pivotFraction = new Vector2(0.0f, 0.0f);
		Vector2 spritePivotInUnits = new Vector2(0.0f, 0.0f);

		if (sprite!=null){
			// Keeps only the fractional part of the pivot in sprite pixels, e.g. pivot (16.5, 8)
			// gives (0.5, 0).
			Vector2 pivotInUnits = sprite.pivot - new Vector2(Mathf.Floor(sprite.pivot.x), Mathf.Floor(sprite.pivot.y));

			if (retroSnap){	
				pivotFraction = pivotInUnits;
			} else {
				float originalUnitsPerPixel = pixelsPerUnit / sprite.pixelsPerUnit;
				pivotInUnits *= originalUnitsPerPixel;

				pivotFraction = pivotInUnits - new Vector2(Mathf.Floor(pivotInUnits.x), Mathf.Floor(pivotInUnits.y));	
				spritePivotInUnits = pivotInUnits - pivotFraction;
			}
		}

		if (retroSnap){
			float assetsPixelsPerUnit = pixelCamera.assetsPixelsPerUnit;
			float assetsUnitsPerPixel = 1.0f / assetsPixelsPerUnit;

			// Without a sprite the assets' pixels per unit stand in for the sprite's.
			float originalUnitsPerPixel = pixelsPerUnit / ((sprite!=null) ? sprite.pixelsPerUnit : assetsPixelsPerUnit);
					
			// Converts the half-pixel shift from screen pixels to sprite pixels.
			unityBugsOffset.x = unityBugsOffset.x / originalUnitsPerPixel;
			unityBugsOffset.y = unityBugsOffset.y / originalUnitsPerPixel;

			// Works in asset pixels: with 16 per unit, an offset of 1.03 is 16.48, rounds to 16
			// and returns as 1.0 units when both shifts are zero.
			camOffset.x = (Mathf.Round(camOffset.x / assetsUnitsPerPixel - unityBugsOffset.x - pivotFraction.x) + unityBugsOffset.x + pivotFraction.x) * assetsUnitsPerPixel;
			camOffset.y = (Mathf.Round(camOffset.y / assetsUnitsPerPixel - unityBugsOffset.y - pivotFraction.y) + unityBugsOffset.y + pivotFraction.y) * assetsUnitsPerPixel;	
		} else {
			camOffset.x = (Mathf.Round(camOffset.x / unitsPerPixel - unityBugsOffset.x - pivotFraction.x) + unityBugsOffset.x + pivotFraction.x + spritePivotInUnits.x) * unitsPerPixel;
			camOffset.y = (Mathf.Round(camOffset.y / unitsPerPixel - unityBugsOffset.y - pivotFraction.y) + unityBugsOffset.y + pivotFraction.y + spritePivotInUnits.y) * unitsPerPixel;
		}

		actualObjectPosition = camOffset + camPosition;

        transform.position = new Vector3(
            actualObjectPosition.x,
            actualObjectPosition.y,
            actualPosition.z
        );
    }

    void OnRenderObject()
    {
        if (shouldRestorePosition)
        {
            shouldRestorePosition = false;
            transform.position = actualPosition;
        }
    }
}
