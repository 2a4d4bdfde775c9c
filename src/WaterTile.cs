/*
 * Finds a PlanarReflection and a WaterBase on the parent, or on this object when there is no
 * parent. It notifies both whenever a camera is about to render this tile, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterTile : MonoBehaviour{
	public PlanarReflection reflection;
	public WaterBase waterBase;	
	
	public void Start () {
		AcquireComponents();
	}

	void AcquireComponents() {
		// References already assigned in the Inspector are kept; the lookup runs only for empty
		// ones.
		if(!reflection) {
			if(transform.parent) {
				reflection = transform.parent.GetComponent<PlanarReflection>();
			}else {
				reflection = transform.GetComponent<PlanarReflection>();
			}
		}
		
		if(!waterBase)
		{
			if(transform.parent) {
				waterBase = transform.parent.GetComponent<WaterBase>();
			}else {
				waterBase = transform.GetComponent<WaterBase>();
			}
		}
	}
		
	public void OnWillRenderObject(){
		if(reflection)
			reflection.WaterTileBeingRendered(transform, Camera.current);
		
		if(waterBase)
			waterBase.WaterTileBeingRendered(transform, Camera.current);
	}
}
