/*
 * Draws a full-screen texture whose alpha fades in or out. The fade state is static, so any caller
 * can start a fade without holding the component.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {
	
	public Texture2D fadeOutTexture;
	private Color fadeColor;
	private int drawDepth=-1000;
	
	// Use this for initialization
	void Start () {
		// Starts idle and transparent, overriding the static initial values.
		alpha=0.0f;
		fadeDir=0;
		this.fadeColor=new Color(0.0f,0.0f,0.0f,0.0f);
	}
	
	private static float fadeSpeed=1.0f;
	private static float alpha=1.0f;
	private static int fadeDir=-1;
	
	public static void fadeIn(float speed=3.0f){
		fadeDir=-1;
		fadeSpeed=speed;
	}
	
	public static void fadeOut(float speed=3.0f){
		fadeDir=+1;
		fadeSpeed=speed;
	}

	public static void setFade(){
		fadeDir=+1;
		alpha=1.0f;
	}

	public static bool isFade(){
		return fadeDir != 0;
	}

	void OnGUI () {
		// Alpha moves only on Repaint events; at speed 3 a full fade takes about a third of a
		// second.
		if(Event.current.type.Equals(EventType.Repaint)){
			if(fadeDir==0){
				if(alpha<=0.0f){
					return;
				}
				// When idle with any alpha left, the screen stays fully covered, for example after
				// a fade-out completes.
				alpha=1.0f;
			}else{
				alpha+=fadeDir*fadeSpeed*Time.deltaTime;
				alpha=Mathf.Clamp01(alpha);
				if(fadeDir==+1){
					if(alpha>=1.0f){
						alpha=1.0f;
						fadeDir=0;
					}
				}else{
					if(alpha<=0.0f){
						fadeDir=0;
					}
				}
			}
			fadeColor.a=alpha;//色の濃さ
			GUI.color=fadeColor;//色指定
			GUI.depth=drawDepth;//描画レイヤの指定(深度)
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeOutTexture);//フェードイン
		}
	}
}
