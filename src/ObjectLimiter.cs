/*
 * Forwards the listObj property and every ILimitedObject call to the component in limitedScript,
 * so that component can be assigned in the inspector as a plain MonoBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectLimiter : MonoBehaviour, ILimitedObject {
	public MonoBehaviour limitedScript;
	private ILimitedObject _limitedObject;

	public ILimitedObject limitedObject{
		get{
			// The cast is cached once made; a limitedScript that doesn't implement ILimitedObject
			// throws on first use.
			if(_limitedObject == null){
				_limitedObject = (ILimitedObject)limitedScript;
			}
			return _limitedObject;
		}
	}

	public List <GameObject> listObj {
		get{return limitedObject.listObj;}
		set{this.limitedObject.listObj = value;}
	}

	public void Set () {
		limitedObject.Set();
	}
	public void Set (int _count) {
		limitedObject.Set(_count);
	}
	public void ClearSet () {
		limitedObject.ClearSet();
	}
	public void Spawn () {
		limitedObject.Spawn();
	}
	public void Spawn (int _count) {
		limitedObject.Spawn(_count);
	}
	public void ClearSpawn () {
		limitedObject.ClearSpawn();
	}
}
