/*
 * Switches the gacha screen's controls between four button sets. RefreshButtons leaves at most one
 * of them visible for the given Type and rewrites the many-gacha label each time that set is
 * chosen.
 */
using UnityEngine;

public class GotchaButtonManager : MonoBehaviour {

    public enum Type
    {
        ONE_GOTCHA,
        MANY_GOTCHA,
        UNITFULL,
        MONEY_SHORTAGE,


    }

    [SerializeField]
    private GameObject buttonSet_OneGotcha;
    [SerializeField]
    private GameObject buttonSet_ManyGotcha;
    [SerializeField]
    private GameObject buttonSet_UnitFull;
    [SerializeField]
    private UILabel label_manyGotcha;
    [SerializeField]
    private GameObject buttonSet_MoneyShortage;


    void Awake()
    {
        Init();
    }

    private void Init()
    {
    }

    public void RefreshButtons(Type type)
    {
        //最初に全て不可視にしておき、必要なものだけONにするようにしました
        buttonSet_OneGotcha.SetActive(false);
        buttonSet_ManyGotcha.SetActive(false);
        buttonSet_UnitFull.SetActive(false);
        buttonSet_MoneyShortage.SetActive(false);

        // A value outside the four cases leaves every set hidden.
        switch (type)
        {

            case Type.ONE_GOTCHA:
                buttonSet_OneGotcha.SetActive(true);
                break;
            case Type.MONEY_SHORTAGE:
                buttonSet_MoneyShortage.SetActive(true);
                break;
            case Type.MANY_GOTCHA:
                // The label text comes from the transition manager's times_gotcha; for example, 10
                // gives "10連ガチャ".
                label_manyGotcha.text = SingletonMonoBehaviour<GotchaTransitionManager>.Instance.times_gotcha + "連ガチャ";
                buttonSet_ManyGotcha.SetActive(true);
                break;
            case Type.UNITFULL:
                buttonSet_UnitFull.SetActive(true);
                break;
        }


        

    }

}
