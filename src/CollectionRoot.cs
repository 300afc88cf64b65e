/*
 * Shows the menu that chooses between the slime and enemy collection lists. Prepare stores the
 * MainFlow component and hides the menu, and Open sets the title mode and labels and shows it.
 * Each button plays a sound, resets button colours, hides this menu and asks MainFlow to open the
 * chosen list or return to the title options.
 */
using UnityEngine;

public class CollectionRoot : MonoBehaviour {

    GameObject MainFlowObj;
    MainFlow MainFlowComponent;

    public UILabel LabelTitle;
    public UILabel LabelBtnSlime;
    public UILabel LabelBtnEnemy;
    public UILabel LabelBtnBack;

    // start------------------
    public void Prepare(GameObject obj)
    {
        // Must run before Open or any button handler, which use the MainFlow component stored
        // here.
        MainFlowObj = obj;
        MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();
        this.gameObject.SetActive(false);
    }

    public void Open()
    {
        MainFlowComponent.nTitleMode = TITLE_MODE.collection_root;
        LabelTitle.text = Strs.GetMesStr(MESSTR_ID.title_collection_root);
        LabelBtnSlime.text = Strs.GetWord(WORD_ID.word_slime);
        LabelBtnEnemy.text = Strs.GetWord(WORD_ID.word_enemyunit);
        LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    // ボタン入力系----------------
    public void PushBackButton()
    {
        AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);
        this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
        Close();
        MainFlowComponent.OpenTitleOption();
    }

    public void PushSlime()
    {
        AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
        this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
        Close();
        MainFlowComponent.OpenCollection_slime();
    }

    public void PushEnemy()
    {
        AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
        this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
        Close();
        MainFlowComponent.OpenCollection_enemy();
    }

}
