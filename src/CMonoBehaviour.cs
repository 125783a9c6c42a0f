/*
 * Base behaviour with a helper that destroys a transform's game object and ignores a null
 * transform.
 */
using UnityEngine;

public class CMonoBehaviour : MonoBehaviour {

	public void DestroyIfExist( Transform objTransform )
	{
		if (objTransform != null) 
		{
			Destroy (objTransform.gameObject);
		}
	}


	
}
