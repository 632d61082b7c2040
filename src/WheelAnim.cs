/*
 * Loops a flag sequence on this renderer's material after a random 0 to 3 second delay. Each pass
 * lights _open_ditu, then _open0, _open1 and _open2 one at a time, then _open_ditu again, and
 * starts the next pass when it ends.
 */
using UnityEngine;
using System.Collections;

public class WheelAnim : MonoBehaviour {
	public MeshRenderer _meshRenderer;
	Material _material;

	void Awake(){
		// Reading .material gives this renderer its own copy, so the flags don't touch other
		// objects that share the material.
		_material = _meshRenderer.material;
	}

	void OnEnable(){
		ResetAll ();
		StartCoroutine (Init ());
	}
	
	void OnDisable(){

	}
	
	IEnumerator Init(){
		yield return new WaitForSeconds(Random.Range (0f, 3f));
		StartAnim ();
	}

	void StartAnim(){
		StartCoroutine (PlayAnim ());
	}
	
	IEnumerator PlayAnim(){
		_material.SetFloat ("_open_ditu", 1);
		yield return new WaitForSeconds(1f);
		_material.SetFloat ("_open_ditu", 0);
		_material.SetFloat ("_open0", 1);
		yield return new WaitForSeconds(1f);
		_material.SetFloat ("_open0", 0);
		_material.SetFloat ("_open1", 1);
		yield return new WaitForSeconds(0.5f);
		_material.SetFloat ("_open1", 0);
		_material.SetFloat ("_open2", 1);
		yield return new WaitForSeconds(0.5f);
		_material.SetFloat ("_open2", 0);
		_material.SetFloat ("_open_ditu", 1);
		yield return new WaitForSeconds(1f);
		StartAnim ();



	}

	void ResetAll(){
		_material.SetFloat ("_open_ditu", 1);
		_material.SetFloat ("_open0", 0);
		_material.SetFloat ("_open1", 0);
		_material.SetFloat ("_open2", 0);
	}
	
}
