/*
 * A context-menu tool that groups the hierarchy path of every loaded GameObject by layer name,
 * then logs the paths for the layer named in NeedLayer, or an error if no object is on that layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerFinder : MonoBehaviour {
	Dictionary <string, List<string>> ObjOnLayer;

	public string NeedLayer;

	[ContextMenu("Find")]
	void Find () {
		ObjOnLayer = new Dictionary<string, List<string>>();
		System.Object[] o = Object.FindObjectsOfTypeAll(typeof(GameObject));
		string[] s = new string[o.Length];
		int i =0;
		foreach (GameObject go in o) {
			Transform t = go.transform;
			string l = LayerMask.LayerToName(go.layer);

			while(t != null){
				// Walks up to the root, so paths run leaf first: a Wheel under Car gives
				// Wheel/Car/.
				s[i]+=string.Format("{0}/",t.name);
				t = t.parent;
			}

			if(!ObjOnLayer.ContainsKey(l)){
				ObjOnLayer[l] = new List<string>();
			}
			ObjOnLayer[l].Add(s[i]);
			i++;
		}


		if(ObjOnLayer.ContainsKey(NeedLayer)){
			string ss = string.Join("\n",ObjOnLayer[NeedLayer].ToArray());
			Debug.Log(ss);
		}else{
			Debug.LogErrorFormat(" Key \"{0}\" Not Found in Objects",NeedLayer);
		}


	}
}
