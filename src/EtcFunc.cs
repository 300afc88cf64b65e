/*
 * Provides shared static helpers: sprite-name builders, frame-rate-independent easing for floats
 * and vectors, a piecewise accelerate–cruise–decelerate distance curve, recursive activation, line
 * counting, font-scale rounding, a language suffix and PlayerPrefs wrappers. The easing helpers
 * report completion through the shared bSmoothFloatEnd flag, which callers must read right after
 * the call because the next call overwrites it.
 */
using UnityEngine;

public static class EtcFunc {
	// SmoothFloatのループ判定
	public static bool bSmoothFloatEnd;

	// ラベルのスケール指定を基礎的には端末の解像度の比率にするのですが、
	// 4inch はその時点で 1.775 なので、1.0 か 2.0 で丸め込むための調整をかけて
	// 他の解像度の端末にも対応させる感じです
	// SplashLoader で起動時に解像度見て値をセットすること
	public static float fLabelScaleBase;

	// 反転フォント用番号
	public static string GetNumberSpriteName(int num,NUMBER_TYPE type) {
		// とりあえず小さい数値専用
		string strRet;
		// num is appended unchecked, so 12 produces the prefix followed by "12".
		switch(type) {
		case NUMBER_TYPE.mini_16:
			strRet = "00_numbermini_white"+num;
			break;
		case NUMBER_TYPE.mini_18:
			strRet = "00_white"+num;
			break;
		case NUMBER_TYPE.menu_32:
			strRet = "01_number"+num;
			break;
		case NUMBER_TYPE.menu_24:
			strRet = "10_number"+num;
			break;
		case NUMBER_TYPE.bold_32:
			strRet = "00_number"+num;
			break;
		case NUMBER_TYPE.battle_32:
			strRet = "07_number"+num;
			break;
		case NUMBER_TYPE.battle_page:
		// battle_page and any unlisted type share this prefix.
		default:
			strRet = "07_06_"+num;
			break;
		}
		return strRet;
	}

	// SmoothFloat
	// glideとよく似ている
	// src から target への移動を rate にかける
	// 差がlimitより小さい時は target をそのまま返す
	// もし rate が 0.5f の場合は (0.5^60)^Time.deltaTimeで減る
	// なので rate が小さ過ぎる場合は
	// あんましな感じに動いてくれないので注意 (最低 0.99 くらいか)
	public static float SmoothFloat(float src,float target,float rate, float limit) {
		float dst;
		float span = src-target;
		// Inside the limit the result snaps exactly to target, which is what lets the flag report
		// completion.
		if(Mathf.Abs(span)<limit) {
			dst = target;
			bSmoothFloatEnd = true;
		} else {
			// With rate 0.9 a 1/60 s frame keeps span*0.9, while a 1/30 s frame keeps span*0.81,
			// the same as two 60 fps frames; the approach speed therefore doesn't depend on frame
			// rate.
			dst = target+span*Mathf.Pow(rate, 60.0f*Time.deltaTime);
			bSmoothFloatEnd = false;
		}

		return dst;
	}
	public static Vector3 SmoothVector3(Vector3 src,Vector3 target,float rate, float limit) {
		// Vector3をSmoothFloatでスムーズ変化させる
		Vector3 dst;
		dst.x = SmoothFloat(src.x,target.x,rate,limit);
		// Each call overwrites the flag, so it is captured per axis; the vector counts as ended
		// only when all three axes are within the limit.
		bool bTemp=bSmoothFloatEnd;
		dst.y = SmoothFloat(src.y,target.y,rate,limit);
		bTemp = bTemp && bSmoothFloatEnd;
		dst.z = SmoothFloat(src.z,target.z,rate,limit);
		bTemp = bTemp && bSmoothFloatEnd;

		bSmoothFloatEnd= bTemp;
		return dst;
	}

	// 滑らかに加速して一定速度で進み滑らかに減速する連続関数
	// 戻り値は t までの移動量
	public static float SmoothApproach(float t,float t0, float t1, float t2, float speed) {
		//  0 <= t < t0   : 加速
		//  t0 <= t < t1  : 等速
		//  t1 <= t < t2  : 減速
		float dst;
		// With t0=1, t1=3, t2=4 and speed=2: t=0.5 gives 0.25, t=1 gives 1, t=3 gives 1+4=5, and
		// t≥4 gives 6. For t≥0 the divisions by t0 and t2−t1 are reached only when those are
		// nonzero.
		if(t < 0.0f) {
			dst = 0.0f;
		} else if(t < t0) {
			dst = t/t0*speed*t*0.5f;
		} else if(t < t1) {
			dst = speed*t0*0.5f+(t-t0)*speed;
		} else if(t < t2) {
			// This is the full distance minus the deceleration triangle still ahead,
			// (t2−t)²·speed/(2(t2−t1)).
			dst = speed*t0*0.5f+(t1-t0)*speed+speed*(t2-t1)*0.5f-((t2-t)/(t2-t1))*speed*(t2-t)*0.5f;
		} else {
			dst = speed*t0*0.5f+(t1-t0)*speed+speed*(t2-t1)*0.5f;
		}

		return dst;
	}

	// 再帰的にSetActiveを行う関数
	// 深いオブジェクトまで適用する
	public static void _SetActiveRecursively(GameObject obj, bool bActive) {
		// Each object is set before its children, visiting depth first through Transform
		// enumeration.
		obj.SetActive(bActive);
		foreach(Transform child in obj.transform) {
			EtcFunc._SetActiveRecursively(child.gameObject, bActive);
		}
	}

	// 改行の数を数える
	public static int CountCRNum(string str) {
		int nRet = 0;
		// "a\nb\n" gives 2, and an empty string or one without "\n" gives 0; "\r\n" counts once.
		int nIndex = str.IndexOf("\n",0);
		while(nIndex != -1) {
			// 先頭から順に「改行」を検索
			// 最後まで見つけた時は終了
			nIndex = str.IndexOf("\n",nIndex+1);
			nRet++;
		}
		return nRet;
	}

	// encount_anim エンカウントラベル用
	// 改行文字で区切って各行の文字数の最大値を返す
	public static int GetMaxStrLen(string str) {
		// 先頭行は文字数 - 3 として扱う
		int nIndex = str.IndexOf("\n",0);
		int nStart ;
		int nEnd ;
		int nRet ;
		if(nIndex == -1) {
			nRet = str.Length-3;
		} else {
			// 改行が含まれている場合は
			nRet = nIndex-3;
			while(nIndex != -1) {
				nStart = nIndex+1;
				nIndex = str.IndexOf("\n",nStart);
				if(nIndex == -1) {
					nEnd = str.Length;
				} else {
					nEnd = nIndex;
				}
				if((nEnd - nStart) > nRet) {
					nRet = nEnd - nStart;
				}
			}
		}
		return nRet;
	}

	public static string GetTiredIconName(int nTired) {
		// 疲労度に応じたアイコン
		if(nTired >= 100) {
			return "00_low";
		} else if(nTired >= 1) {
			// 正常
			return "00_normal";
		} else {
			return "00_hi";
		}
	}

	// レアランクの名前 menu_rank 用
	public static string GetRareRankSpriteName(int rank) {
		string strRet;
		if(rank == (int)RARE_RANK.C) {
			strRet = "01_minic";
		} else if(rank == (int)RARE_RANK.B) {
			strRet = "01_minib";
		} else if(rank == (int)RARE_RANK.A) {
			strRet = "01_minia";
		} else {
			// Any rank other than C, B or A, including out-of-range ints, gets this last sprite.
			strRet = "01_minis";
		}
		return strRet;
	}
	// レアランクの名前 smixlist 用
	public static string GetRareRankSpriteName_L(int rank) {
		string strRet;
		if(rank == (int)RARE_RANK.C) {
			strRet = "01_numberc";
		} else if(rank == (int)RARE_RANK.B) {
			strRet = "01_numberb";
		} else if(rank == (int)RARE_RANK.A) {
			strRet = "01_numbera";
		} else {
			strRet = "01_numbers";
		}
		return strRet;
	}

	// ユーザーのデバイスに合わせたラベルの拡大率の調整用変数をセットする
	public static void SetLabelScaleBase(float fScreenRate) {
		fLabelScaleBase = fScreenRate;
	}
	// この関数を経由して 端数を丸めてフォント倍率を計算する
	public static float GetOptimizedFontScale (float maxScale) {
		// With base 1.775, maxScale 4 gives floor(2.25) = 2, so 3.55; maxScale 1 gives 0, raised
		// to 1, so 1.775, which exceeds maxScale. SetLabelScaleBase must have run first.
		int nMultiple = Mathf.FloorToInt(maxScale / fLabelScaleBase); 
		// 最小で1倍はあったほうがいい
		if(nMultiple <= 0) {
			nMultiple = 1;
		}
		return nMultiple*fLabelScaleBase;
	}

	// 日本語と英語の使い分け
	public static string GetLangExt() {
		if(GameData.m_bEnglish) {
			// 英語
			return "_en";
		} else {
			// 日本語
			return "_jp";
		}
	}

	// UnityのPlayerPrefs系の呼出しをスロット付きにする
	public static bool HasKey(string str,int nSlotNo) {
		// Each wrapper passes the key string unchanged to PlayerPrefs.
		return PlayerPrefs.HasKey(str);
	}
	public static void SaveInt(string str,int nSlotNo,int value) {
		PlayerPrefs.SetInt(str,value);
	}
	public static void SaveBool(string str,int nSlotNo,bool value) {
		PlayerPrefs.SetInt(str,value?1:0);
	}
	public static void SaveFloat(string str,int nSlotNo,float value) {
		PlayerPrefs.SetFloat(str,value);
	}
	public static void SaveString(string str,int nSlotNo,string value) {
		PlayerPrefs.SetString(str,value);
	}

	public static int LoadInt(string str,int nSlotNo) {
		// Missing keys return PlayerPrefs defaults (0, 0f, ""), so LoadBool is false for a key
		// never saved; bools are stored as 1 or 0.
		return PlayerPrefs.GetInt(str);
	}
	public static bool LoadBool(string str,int nSlotNo) {
		return PlayerPrefs.GetInt(str)>0;
	}
	public static float LoadFloat(string str,int nSlotNo) {
		return PlayerPrefs.GetFloat(str);
	}
	public static string LoadString(string str,int nSlotNo) {
		return PlayerPrefs.GetString(str);
	}
}
