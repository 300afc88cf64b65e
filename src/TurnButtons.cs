/*
 * Holds UI button handlers that pass camera-turn requests to a MainCamera. BattleFlow blocks these
 * requests in occupy or possession mode. Prepare must run before any handler, because it stores
 * the camera and the BattleFlow found on the parent that the handlers dereference. Each handler
 * resets the button's colour before the mode check, so the colour is reset even when the turn is
 * refused.
 */
using UnityEngine;

public class TurnButtons : MonoBehaviour {

    MainCamera MainCameraComponent;
    BattleFlow BattleFlowComponent;

    public void Prepare( MainCamera mainCamera, GameObject parent )
    {
        // Read from the passed parent rather than this object. The parent must carry the
        // BattleFlow component.
        BattleFlowComponent = parent.GetComponent<BattleFlow>();
        MainCameraComponent = mainCamera;
    }


    public void StartTurnCameraAngX()
    {
        gameObject.GetComponent<ButtonColor>().ResetButtonColor();

        if ( BattleFlowComponent.nBattleMode != BATTLE_MODE.occupy &&
             BattleFlowComponent.nBattleMode != BATTLE_MODE.possession ) {
            MainCameraComponent.StartTurnCameraAngX();
        }
    }

    public void StartTurnCameraLeft()
    {
        gameObject.GetComponent<ButtonColor>().ResetButtonColor();

        if ( BattleFlowComponent.nBattleMode != BATTLE_MODE.occupy &&
             BattleFlowComponent.nBattleMode != BATTLE_MODE.possession ) {
            MainCameraComponent.StartTurnCameraLeft();
        }
    }

    public void StartTurnCameraRight()
    {
        gameObject.GetComponent<ButtonColor>().ResetButtonColor();

        if ( BattleFlowComponent.nBattleMode != BATTLE_MODE.occupy &&
             BattleFlowComponent.nBattleMode != BATTLE_MODE.possession ) {
            MainCameraComponent.StartTurnCameraRight();
        }
    }
}
