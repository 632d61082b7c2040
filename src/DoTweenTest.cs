/*
 * Shows an IMGUI form whose text fields set the parameters of a punch-rotation tween on Target,
 * with a button that parses them and starts the tween. isReady blocks a new tween while one runs,
 * and the tween's OnComplete callback sets it back.
 */
using UnityEngine;
using DG.Tweening;
public class DoTweenTest : MonoBehaviour
{

		public Transform Target;
		private string duration = "0.8";
		private string strength = "10";
		private string vibrato = "10";
		private string randomness = "90";
		private string fadeOut = "1";
		private string easeType = "1";
		private string elasticity = "1";
		private bool isReady = true;
		void OnGUI ()
		{
				GUILayout.Label ("Duration(float):");
				duration = GUILayout.TextField (duration);
				GUILayout.Label ("Strength(float):");
				strength = GUILayout.TextField (strength);
				GUILayout.Label ("Vibrato(int):");
				vibrato = GUILayout.TextField (vibrato);
				GUILayout.Label ("EaseType(int):");
				easeType = GUILayout.TextField (easeType);
				GUILayout.Label ("elasticity(float 0-1):");
				elasticity = GUILayout.TextField (elasticity);
				if (GUILayout.Button ("开始测试")) {
						if (!isReady) {
								return;
						}
						float du = float.Parse (duration);
						// Only the x component carries the strength, so the punch turns about the
						// x axis.
						Vector3 strength = new Vector3 (float.Parse (this.strength), 0, 0);
						int vi = int.Parse (vibrato);
						float ra = float.Parse (randomness);
						bool fa = true;
						if (fadeOut == "0") {
								fa = false;
						}
						float el = float.Parse (elasticity);
                        
                        DG.Tweening.Tweener t = ShortcutExtensions.DOPunchRotation (Target, strength,du,vi,el);
                        // The typed number is cast straight to the Ease enum by value.
                        TweenSettingsExtensions.SetEase(t, (Ease)int.Parse (easeType));
                        // Cleared once every field has parsed, so bad text leaves the button working.
                        isReady = false;
                        // callBack clears the block once the tween finishes.
                        TweenSettingsExtensions.OnComplete(t, callBack);

		
				}
		}
		void callBack(){
			isReady = true;
		}
}
