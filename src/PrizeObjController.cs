/*
 * Shows a unit sprite and a percentage made of up to three digit sprites, placed left to right in
 * 32-unit steps.
 */
using UnityEngine;

public class PrizeObjController : MonoBehaviour
{
	public void SetData(UNIT_TYPE type, int rate)
	{
		GameObject obj = transform.Find("Unit").gameObject;
		obj.GetComponent<UISprite>().spriteName = Strs.GetUnitSpriteName(type, false);
		obj = transform.Find("num_3").gameObject;
		float posX;

		// num_3 only gets a position and visibility, and its sprite is left as is. Rate 100 puts
		// the digits at 68, 100 and 132 and the percent sign at 164; rate 7 hides num_2 and puts
		// num_1 at 74 and the sign at 106.
		if(rate >= 100){
			obj.transform.SetLocalPositionX(68);
			obj.SetActive(true);
			posX = 68+32;
		}else{
			obj.SetActive(false);
			posX = 42+32;
		}

		obj = transform.Find("num_2").gameObject;
		obj.transform.SetLocalPositionX(posX);
		if(rate >= 10){
			obj.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(rate/10%10, NUMBER_TYPE.menu_32);
			obj.SetActive(true);
			posX += 32;
		}else{
			obj.SetActive(false);
		}

		obj = transform.Find("num_1").gameObject;
		obj.transform.SetLocalPositionX(posX);
		obj.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(rate%10, NUMBER_TYPE.menu_32);
		
		obj = transform.Find("percent").gameObject;
		posX += 32;
		obj.transform.SetLocalPositionX(posX);
	}
}
