/*
 * Fits the attached camera's viewport to a centered 16:9 rectangle, computed from the current
 * screen size when Start calls change, with bars filling the rest.
 */
using UnityEngine;

public class ownCamera : MonoBehaviour {		
	public void change (){//解像度を管理するためのスクリプトです
		float targetRate = 16f / 9f; //画面の比率を1920×1080を想定した画面比にセットする

		float currentRate = (float)Screen.width / (float)Screen.height;

		float adjust = currentRate / targetRate;
		//現在の画面比を計算

		Camera camera = this.GetComponent<Camera> ();
		//カメラを取得

		if (adjust < 1.0f) {
			//下黒帯を生成する場合

			Camera cam = camera;
			// On a 4:3 screen adjust is 0.75, so the viewport spans y 0.125 to 0.875.
			cam.rect = new Rect (
				0f, 
				(1.0f - adjust) / 2.0f, //ビューポート矩形の起点のY座標が変化
				1.0f,
				adjust //ビューポート矩形の比を調整
			);
		} else {
			//左右に黒帯を生成する場合
			float inv = 1 / adjust;
			Camera cam = camera;
			// On a 32:9 screen inv is 0.5, so the viewport spans x 0.25 to 0.75.
			cam.rect = new Rect (
				(1.0f - inv) / 2.0f,
				0,
				inv,
				1.0f
			); 
		}

	}

	void Start () {
		this.change ();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
