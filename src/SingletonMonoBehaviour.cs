/*
 * Generic singleton base: Instance finds and caches the scene's object of type T, and Awake
 * removes extra copies and keeps the first across scene loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour{

	static T instance;

	public static T Instance {
		get{
			if(instance == null){
				System.Type t = typeof(T);
				instance = (T)FindObjectOfType (t);
				if (instance == null) {
					Debug.LogError (t + " をアタッチしているGameObjectはありません");
				}
			}

			return instance;
		}
	}

	public virtual void Awake(){
		if (this != Instance) {
			Destroy (this);
			return;
		}

		DontDestroyObjectManager.DontDestroyOnLoad (this.gameObject);
	}
}
