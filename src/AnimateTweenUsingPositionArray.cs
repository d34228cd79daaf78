/*
 * Moves this object's local position to one of the inspector-set targets with iTween, either at
 * once or after a delay through a coroutine. Each move first stops any iTween running on the
 * object, so two tweens never fight, and can then deactivate the object or run a callback.
 */
using UnityEngine;
using System.Collections;

public class AnimateTweenUsingPositionArray : MonoBehaviour {
	public Vector3[] positionTarget;
	public float time=0.7f ;
	public iTween.EaseType easetype= iTween.EaseType.linear;

	/// <summary>
	/// Indices at or above the array length are ignored. With zero delay, iTween itself disables
	/// the object; with a delay, the coroutine does it and is given an empty callback.
	/// </summary>
	public void MoveToPostion(int i,bool shouldDisableAfterFinish=false,float delay=0){
		if (i < positionTarget.Length) {
			if(delay==0){
				startWithoutDelay(i,shouldDisableAfterFinish);
			}
			else{
				StartCoroutine(startAfterDelay(i,shouldDisableAfterFinish,delay,()=>{}));
			}			
		}
	}

	public void MoveToPostion(int i,bool shouldDisableAfterFinish,float delay,System.Action onComplete){
		if (i < positionTarget.Length) {
			StartCoroutine(startAfterDelay(i,shouldDisableAfterFinish,delay,onComplete));
		}
	}
	private IEnumerator startAfterDelay(int i,bool shouldDisable,float delay,System.Action onComplete){
		yield return new WaitForSeconds(delay);
		// The wait uses scaled time, so a delay set from gameplay stretches with the time scale.
		iTween.Stop(this.gameObject);
		iTween.MoveTo(this.gameObject, iTween.Hash
		              ("position",positionTarget[i],"time",time,"islocal",true,"easetype",easetype)
		              );
		yield return new WaitForSeconds(time);
		onComplete();
		if(shouldDisable){
			this.gameObject.SetActive(false);
		}
	}

	void startWithoutDelay(int i,bool shouldDisable){
		iTween.Stop(this.gameObject);
		if(shouldDisable){
			iTween.MoveTo(this.gameObject, iTween.Hash("position",positionTarget[i],"time",time,"islocal",true,"easetype",easetype
			                                           ,"oncomplete","disable"));
		}
		else{
			iTween.MoveTo(this.gameObject, iTween.Hash("position",positionTarget[i],"time",time,"islocal",true,"easetype",easetype
			                                           ));
		}
	}

	void disable(){
		this.gameObject.SetActive (false);
	}
}
