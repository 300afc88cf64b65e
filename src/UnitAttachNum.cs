/*
 * Shows a floating number over a battle unit: up to three digit sprites plus a sign or percent
 * sprite, tinted green for recovery, red for damage and pink for possibility. Prepare must run
 * first; it caches BattleFlow and the three digit objects, then hides the display. SetRecover,
 * SetDamage and SetPossibility fill the digits through SetDispNum, place the figure sprite, reset
 * the timer and scale, and show the object. Each frame, Update re-anchors the display to the unit
 * through SetDispPos.
 */
using UnityEngine;

public class UnitAttachNum : MonoBehaviour {
	public GameObject MainFlowObject;

	BattleFlow BattleFlowComponent;

		/// <summary>
		/// Type 0 (recover, damage) climbs and hides itself after 1.5 seconds; type 1 (possibility)
		/// stays fixed until EndDisp is called.
		/// </summary>
		int nAttachType;
		int m_nUnitOffs;

	GameObject[] NumObj;
	public GameObject NumObj_0;
	public GameObject NumObj_1;
	public GameObject NumObj_2;
		public UISprite FigureObj;
	public float m_fNumClimbSpeed = 0.05f;

		float posamend_damage_y;
		float posamend_possibility_y = 0.05f;
		Vector3 amendPos;


	float		fCounter;

	// Use this for initialization
	public void Prepare (GameObject obj) {

		BattleFlowComponent = obj.GetComponent<BattleFlow>();
		NumObj = new GameObject[3];
		NumObj[0] = NumObj_0;
		NumObj[1] = NumObj_1;
		NumObj[2] = NumObj_2;
		this.gameObject.SetActive(false);
	}



	void SetDispPos(int unitOffs) {
		Vector3 pos3d, pos3d_screen;
		// unitOffs must be a valid index into UnitDataArray; amendPos lifts the anchor before the
		// world-to-screen conversion.
		pos3d = BattleFlowComponent.UnitDataArray[unitOffs].unitObj.transform.localPosition;
			pos3d += amendPos;
		pos3d_screen = BattleFlowComponent.TransWorld2Screen(pos3d);
		this.transform.position = pos3d_screen;

	}

	/// <summary>
	/// Writes the hundreds, tens and ones digits into slots from the left and skips leading zeros,
	/// so 105 fills three slots and returns 3, and 7 fills one. Only the last three digits appear,
	/// so 1234 shows as 234. Zero still shows a single 0.
	/// </summary>
	int SetDispNum(int dispNum, Color col) {

		int i;
		int nDigit;
		int		nKetasuu;
		bool	bLeadingZero = true;

		nKetasuu = 0;

		nDigit = dispNum / 100 % 10;
		if (nDigit != 0) {
			NumObj[nKetasuu].GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
			nKetasuu++;
			bLeadingZero = false;
		}

		nDigit = dispNum / 10 % 10;
		if (!bLeadingZero || nDigit != 0) {
			NumObj[nKetasuu].GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
			nKetasuu++;
		}

		nDigit = dispNum % 10;
		NumObj[nKetasuu].GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_18);
		nKetasuu++;

		// Slots in use sit 26 units apart; the others are hidden so that digits from an earlier,
		// longer number do not remain.
		for (i = 0; i < nKetasuu; i++) {
			NumObj[i].SetActive(true);
			Extension.SetLocalPositionX(NumObj[i].transform, i * 26);
			NumObj[i].GetComponent<UISprite>().color = col;
		}
		for (; i < 3; i++) {
			NumObj[i].SetActive(false);
		}

		return nKetasuu;
	}

	public void SetRecover(int unitOffs, int recover) {

		Color col = new Color(109/255.0f, 255/255.0f, 47/255.0f);

		m_nUnitOffs = unitOffs;

		nAttachType = 0; // 0=  1=

		SetDispNum(recover, col);

		// A zero recovery shows only 0, with no plus sign.
		if(recover == 0){
			FigureObj.gameObject.SetActive(false);
		}else{
			FigureObj.spriteName = "00_whiteplus";
			FigureObj.gameObject.SetActive(true);
			FigureObj.color = col;
		}
		// The sign sits one digit width to the left of the first digit, which is at x = 0.
		Extension.SetLocalPositionX(FigureObj.gameObject.transform, -26f) ;
		Extension.SetLocalPositionY(FigureObj.gameObject.transform, 0.0f);

		amendPos = new Vector3(0,posamend_damage_y,0);
		SetDispPos(unitOffs);

		fCounter = 0.0f;
		Extension.SetLocalScale(this.gameObject.transform, 1.0f);
		this.gameObject.SetActive(true);
	}

	public void SetDamage(int unitOffs, int damage) {

		Color col = new Color(1.0f,0.2627451f,0.2627451f);

		m_nUnitOffs = unitOffs;

		nAttachType = 0; // 0=  1=

		SetDispNum(damage, col);

		FigureObj.spriteName = "00_whiteminus";
		FigureObj.color = col;
		FigureObj.gameObject.SetActive(true);
		Extension.SetLocalPositionX(FigureObj.gameObject.transform, -26f) ;
		Extension.SetLocalPositionY(FigureObj.gameObject.transform, 0.0f); // }C

		amendPos = new Vector3(0,posamend_damage_y,0);
		SetDispPos(unitOffs);

		fCounter = 0.0f;
		Extension.SetLocalScale(this.gameObject.transform, 1.0f);
		this.gameObject.SetActive(true);
	}

	public void SetPossibility(int unitOffs, int possibility) {

		int keta;
		Color col = new Color(1.0f,0.576470637f,0.9254902f);

		m_nUnitOffs = unitOffs;

		nAttachType = 1; // 0=  1=

		keta = SetDispNum(possibility, col);

		FigureObj.spriteName = "00_whitepercent";
		FigureObj.color = col;
		FigureObj.gameObject.SetActive(true);
		// The percent sign follows the last digit: with two digits it sits at x = 52.
		Extension.SetLocalPositionX(FigureObj.gameObject.transform, keta * 26);
		Extension.SetLocalPositionY(FigureObj.gameObject.transform, 0.0f); // }C

		amendPos = new Vector3(0,posamend_possibility_y,0);
		SetDispPos(unitOffs);

		fCounter = 0.0f;
		Extension.SetLocalScale(this.gameObject.transform, 1.0f);
		this.gameObject.SetActive(true);
	}


	public void EndDisp() {
		this.gameObject.SetActive(false);
	}

	// Update is called once per frame
	public void Update () {
		SetDispPos(m_nUnitOffs); // É]L

		if ( nAttachType == 0 ) {
			fCounter += Time.deltaTime;
			// amendPos grows while the display is shown, so the next SetDispPos call draws the
			// number higher above the unit.
			amendPos.y += Time.deltaTime * m_fNumClimbSpeed; // oèŽÔ(§èûop)
			if ( fCounter > 1.5f ) {
				EndDisp();
			}
		}
	}
}
