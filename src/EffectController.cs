/*
 * Manages short-lived visual effects in a fixed pool of 16 slots, where a slot's index is the
 * handle given back to callers. StartEffect instantiates one of three prefabs into the first empty
 * slot. UpdateEffect is not a Unity message, so the owner has to call it repeatedly; it destroys
 * effects whose particles have stopped or whose timer has run out. EndEffect and ClearEffectAll
 * free slots early, and the position, angle and scale setters act on a handle.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {
	// エフェクトオブジェクトのプレハブ
	private GameObject effectPrefab_heal;
	private GameObject effectPrefab_statGood;
	private GameObject effectPrefab_statBad;

	// エフェクトのオブジェクトを格納するための配列
	// 数は16を最大として
	// 配列のインデックスはそのままエフェクトの管理IDを担うものとする
	private GameObject[] effectObjectArray;
	/// <summary>
	/// Per slot, type 0 is removed when fEffectTimer counts below zero and type 1 when its particle
	/// system stops playing.
	/// </summary>
	private int[] nEffectType;
	private float[] fEffectTimer;
	private int nMaxEffectObject;

	void Awake () {
		// Set before the arrays are allocated, because all three arrays take their length from it.
		nMaxEffectObject = 16;

		// Prefabs are loaded once here, so StartEffect relies on Awake having run.
		effectPrefab_heal    = (GameObject)Resources.Load("Prefabs/healEffect");
		effectPrefab_statGood= (GameObject)Resources.Load("Prefabs/statGoodEffect");
		effectPrefab_statBad = (GameObject)Resources.Load("Prefabs/statBadEffect");
		effectObjectArray    = new GameObject[nMaxEffectObject];
		fEffectTimer         = new float[nMaxEffectObject];
		nEffectType          = new int[nMaxEffectObject];
	}

	// エフェクトを開始する
	// 戻り値は確保したエフェクトの管理 ID(空きが無く、確保できない時は -1)
	public int StartEffect(EFFECT_TYPE type, Vector3 pos) {
		// 空きをチェック
		int i;
		for(i = 0; i < nMaxEffectObject ; i++) {
			if(effectObjectArray[i] == null) {
				// 効果の種類に応じて effectObjectArray[i] にエフェクトのオブジェクトを展開する
				// パーティクルの再生が止まったら UpdateEffect で破棄される
				nEffectType[i] = 0;
				fEffectTimer[i] = 1000.0f;
				switch(type) {
				case EFFECT_TYPE.heal:
					effectObjectArray[i] = (GameObject)Instantiate(effectPrefab_heal,pos,Quaternion.identity);
					effectObjectArray[i].transform.SetLocalEulerAnglesX(90.0f);
					effectObjectArray[i].transform.SetLocalPositionY_R(0.1f);
					nEffectType[i] = 1;
					fEffectTimer[i] = 4.0f;
					effectObjectArray[i].SetActive(true);
					break;
				case EFFECT_TYPE.stat_good:
					effectObjectArray[i] = (GameObject)Instantiate(effectPrefab_statGood,pos,Quaternion.identity);
					effectObjectArray[i].transform.SetLocalEulerAnglesX(90.0f);
					effectObjectArray[i].transform.SetLocalPositionY_R(0.1f);
					nEffectType[i] = 1;
					fEffectTimer[i] = 4.0f;
					effectObjectArray[i].SetActive(true);
					break;
				case EFFECT_TYPE.stat_bad:
					effectObjectArray[i] = (GameObject)Instantiate(effectPrefab_statBad,pos,Quaternion.identity);
					effectObjectArray[i].transform.SetLocalEulerAnglesX(90.0f);
					effectObjectArray[i].transform.SetLocalPositionY_R(0.1f);
					nEffectType[i] = 1;
					fEffectTimer[i] = 4.0f;
					effectObjectArray[i].SetActive(true);
					break;
				}
				// Leaves the for loop, so only the first free slot is taken and i keeps its index
				// as the returned handle.
				break;
			}
		}
		// i reaches 16 only when every slot was occupied.
		if(i == nMaxEffectObject) {
			return -1;
		}
		return i;
	}

	// エフェクトを更新
	public void UpdateEffect() {
		for(int i = 0; i < nMaxEffectObject ; i++) {
			if(effectObjectArray[i] != null) {
				switch(nEffectType[i]) {
				case 0:
					fEffectTimer[i] -= Time.deltaTime;
					if(fEffectTimer[i] < 0.0f) {
						Destroy(effectObjectArray[i]);
						effectObjectArray[i] = null;
					}
					break;
				case 1:
					// Only the first ParticleSystem among the children is checked.
					ParticleSystem ps = effectObjectArray[i].GetComponentInChildren<ParticleSystem>();
					if(!ps.isPlaying) {
						Destroy(effectObjectArray[i]);
						effectObjectArray[i] = null;
					}
					break;
				}
			}
		}
	}

	// エフェクトの位置を指定する
	public void SetEffectPos(int id, Vector3 pos) {
		// A handle is meaningful only until its effect is destroyed; after that, StartEffect can
		// give the same index to a new effect.
		if(id == -1) {
			return;
		}
		if(effectObjectArray[id] != null) {
			effectObjectArray[id].transform.localPosition = pos;
		}
	}

	// エフェクトの角度を指定する
	public void SetEffectAng(int id, Vector3 ang) {
		if(id == -1) {
			return;
		}
		if(effectObjectArray[id] != null) {
			effectObjectArray[id].transform.localEulerAngles = ang;
		}
	}

	// エフェクトの角度 Yを指定する GameObject用
	public void SetEffectAngY(int id, float angY) {
		if(id == -1) {
			return;
		}
		if(effectObjectArray[id] != null) {
			effectObjectArray[id].transform.SetLocalEulerAnglesY(angY);
		}
	}

	// エフェクトの拡大率を指定する
	public void SetEffectScale(int id, float scale) {
		if(id == -1) {
			return;
		}
		if(effectObjectArray[id] != null) {
			effectObjectArray[id].transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	// エフェクトを手動停止させる
	public void EndEffect(int id) {
		if(id == -1) {
			return;
		}
		if(effectObjectArray[id] != null) {
			Destroy(effectObjectArray[id]);
			effectObjectArray[id] = null;
		}
	}

	// 全エフェクトをクリアする
	public void ClearEffectAll() {
		for(int i = 0; i < nMaxEffectObject; i++) {
			if(effectObjectArray[i] != null) {
				Destroy(effectObjectArray[i]);
				effectObjectArray[i] = null;
			}
		}
	}
}
