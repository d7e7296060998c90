/*
 * Records the original colors of child meshes tagged Body, lets them be repainted, and scores how
 * far the current colors are from the originals. SaveOriginColor must run first, because
 * CompareColor checks only the names it recorded; with none recorded the result is 0/0, which is
 * NaN.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColoringObject : MonoBehaviour {

	Dictionary<string, Color> objName2Color = new Dictionary<string, Color>();
	List<string> allNames = new List<string>();

	public string[] AllColorObjectNames {
		get {
			return allNames.ToArray();
		}
	}	
	    
    public void SaveOriginColor() {
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (child.CompareTag("Body")) {
				// Dictionary.Add throws on duplicate child names or on a second SaveOriginColor
				// call.
				objName2Color.Add(child.name, child.GetComponent<MeshRenderer>().material.color);
				allNames.Add(child.name);
			}
		}
	}

	public float CompareColor() {
		float x = 0;
		int n = 0;

		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);

			if (objName2Color.ContainsKey(child.name)){
				Color origin = objName2Color[child.name];

				Color cur = child.GetComponent<MeshRenderer>().material.color;
				// Sum of absolute RGB differences, 0 to 3 per child, with alpha ignored; white
				// (1,1,1) against red (1,0,0) gives 2.
				float d = Mathf.Abs((origin.r - cur.r)) + Mathf.Abs((origin.g - cur.g)) + Mathf.Abs((origin.b - cur.b));
				x += d;
				n++;
			}
		}
		
		return x / n;
	}

	public void PigmentTrigger(GameObject objTrigger, Color color) {
		objTrigger.GetComponent<MeshRenderer>().material.color = color;
	}

	public void ClearColor() {
		for (int i = 0; i < transform.childCount; i++) {
			// Uses the same Body filter as SaveOriginColor.
			if (transform.GetChild(i).CompareTag("Body")) {
				transform.GetChild(i).GetComponent<MeshRenderer>().material.color = Color.white;
			}
		}
	}

	void Start() {
	}
}
