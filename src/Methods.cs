/*
 * Static helpers shared across scenes: random numbers and in-place shuffles, a pause state that
 * drives Time.timeScale, and coroutines that count a TextMesh from one number to another. It also
 * provides cached lookups of the player and HUD, sound playback gated by isSoundEnabled, and scene
 * loading that hides the kept environment before entering Menus. isPausedVar, GAME_TIMESCALE and
 * Time.timeScale are kept in step by pauseGame and resumeGame, and _sync waits on GAME_TIMESCALE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Methods
{
	public static bool isPausedVar=false;
	
	private static float prevTime=0;
	
	public static float GAME_TIMESCALE = 1.0f;
	public static bool isSoundEnabled = true;
	public static GameObject playerObj;
	private static HudScript hudObj;
	

	public static GameObject findGameObject( string name ) {
		return GameObject.Find(name);
	}
	
	/// <summary>
	/// The integer Random.Range excludes its maximum, so this returns 0 to pRange - 1, and
	/// getRandomNumber(3, 7) below returns 3 to 6.
	/// </summary>
	public static int getRandomNumber(int pRange) {
		return UnityEngine.Random.Range(0,pRange);
	}
	
	public static int getRandomNumber(int pMin,int pMax)
	{
		int range = pMax - pMin;
		int rand = UnityEngine.Random.Range(0,range);
		
		return (pMin + rand);
		
	}
	
	/// <summary>
	/// Walks n down from the end and swaps each slot with a random one at or below it, shuffling
	/// the list in place so that every order is equally likely.
	/// </summary>
	public static void Shuffle(List<GameObject> list)  {
	  	System.Random rng = new System.Random();
	  	
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			GameObject value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}
	
	
	
	public static void Shuffle(int[] list) {
		System.Random rng = new System.Random();
		int n = list.Length;
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			int value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	//This static function will auto pause execution of methods until game is resumed
	public static Coroutine _sync(MonoBehaviour onBehaviour)
	{
		if (GAME_TIMESCALE == 1.0f)
			return null;
		if (!onBehaviour.gameObject.activeSelf)
		{
			return null;
		}
		return onBehaviour.StartCoroutine(PauseRoutine());
	}
	
	//<<UTILITY FUNCTIONS>>
	public static IEnumerator PauseRoutine()//This script is called when you need to pause some action
	{
		while (GAME_TIMESCALE != 1.0f)
		{
			yield return new WaitForFixedUpdate();
		}
		
		yield return new WaitForEndOfFrame();
	}

	public static bool isPaused(){
		return isPausedVar;
	}
	public static bool pauseGame(){
		// Repeated calls change nothing and still return true; resumeGame likewise returns false.
		if(isPausedVar==false){
			isPausedVar = true;
			GAME_TIMESCALE = 0.0f;
			Time.timeScale = GAME_TIMESCALE;
		}

		return isPausedVar;
	}
	public static bool resumeGame(){
		
		if(isPausedVar==true){
			isPausedVar = false;
			GAME_TIMESCALE = 1.0f;
			Time.timeScale = GAME_TIMESCALE;
		}
		
		return isPausedVar;
	}
	
	public static void AnimateText(MonoBehaviour mono, TextMesh txt, int from , int to , float time) {
		mono.StartCoroutine(animateTextCoroutine(txt,from,to,time));
	}

	public static void AnimateTextRealTime(MonoBehaviour mono, TextMesh txt, int from , int to ,float time) {
		mono.StartCoroutine(animateTextCoroutineRealTime(txt,from,to,time));
	}
	
	private static IEnumerator animateTextCoroutine(TextMesh txt , float from , float to , float time){
		// Speed is in units per second of scaled time, so counting 0 to 100 over 2 s adds 50 per
		// second, and the count stalls while timeScale is 0.
		float speed = (to - from)/time;
		
		if(speed>0) {
			while(from < to) {
				from += speed * Time.deltaTime;
				yield return null;
				// Text is written after the yield and the last step can overshoot, so the final
				// line sets the exact target.
				txt.text = ((int)from).ToString();
			}
		}else {
			
			// When from equals to, speed is 0 and this branch runs; the loop is skipped and only
			// the target is written.
			while(from > to){
				from += speed * Time.deltaTime;
				
				yield return null;
				
				txt.text = ((int)from).ToString();
			}
			
		}
		
		txt.text = ((int)to).ToString();
	}

	private static IEnumerator animateTextCoroutineRealTime(TextMesh txt , float from , float to , float time){
		// Steps by the change in Time.time between frames, measured through the static prevTime,
		// which every running call of this routine shares.
		float speed = (to - from)/time;
		float dT = 0;
		// dT is the time since the last frame; the first step adds nothing.
		prevTime = Time.time;
		
		if(speed>0) {
			while(from < to) {
				dT = Time.time - prevTime;
				prevTime = Time.time;
				from += speed * dT;
				yield return null;
				txt.text = ((int)from).ToString();
			}
		}else {
			
			while(from > to){
				dT = Time.time - prevTime;
				prevTime = Time.time;
				from += speed * dT;
				
				yield return null;
				
				txt.text = ((int)from).ToString();
			}
			
		}
		
		txt.text = ((int)to).ToString();
	}
	
	public static float getAngle(Vector2 destVect , Vector2 startVect ){
		
		
		
		float dX = destVect.x - startVect.x;
		float dY = destVect.y - startVect.y;

		// Returns radians measured from the +x axis, between -π and π; for example, from (0,0) to
		// (0,1) gives π/2.
		float angle = Mathf.Atan2(dY,dX);
		
		return angle;
	}
	
	public static void playParticles(ParticleSystem psys , bool flag){
		
		if(psys==null)
			return;
		if(flag)
			psys.Play();
		else
			psys.Stop();
		
	}

	public static float Sign(float number){
		// Unlike Mathf.Sign, which returns 1 for 0, this returns 0 for 0.
		return ( number < 0 ) ? -1 : ( number > 0 ) ? 1 : 0;
	}
	
	public static void UpdateText(tk2dTextMesh txt,string txtStr)
	{
		txt.text = txtStr;
		// tk2dTextMesh needs Commit to rebuild its mesh after the text changes.
		txt.Commit();
	}
	
	public static void UpdateText(TextMesh txt,string txtStr)
	{
		txt.text = txtStr;
	}

	public static GameObject getPlayer() {
		// Found by tag once and cached; Unity's == null is also true for a destroyed object, so
		// after a scene change the new player is looked up again, and the HUD below likewise.
		if(playerObj == null){
			playerObj = GameObject.FindGameObjectWithTag("Player").gameObject;
		}

		return playerObj;
	}

	public static HudScript getHud() {
		if(hudObj == null){
			hudObj = GameObject.FindGameObjectWithTag("Hud").gameObject.GetComponent<HudScript>();
		}

		return hudObj;
	}

	public static void playSound(AudioSource sound){

		if ( sound == null ) return;

		if ( isSoundEnabled ) 
			sound.Play();

	}

	public static void stopSound(AudioSource sound){
		if ( sound == null ) return;
		
		sound.Stop();
	}
	
	public static void LoadScene(string pScene) {
		
		// Only loading Menus hides the environment; any other scene leaves its visibility as it
		// is.
		if(pScene.Equals("Menus")){
			EnvironmentLoader env = EnvironmentLoader.Instance;

			if( env != null && env.isEnvironmentVisible() ) {
				env.setEnvironmentVisible(false);
			}
			
		}
		
		Application.LoadLevel(pScene);
		
	}
	
}
