/*
 * Shows an enemy state icon chosen by a state number, plus an optional turn counter. Update hides
 * the icon while the number is 0. When the number changes to a nonzero value, Update shows the
 * icon and loads the matching texture once through a property block. The counter appears only
 * while its number is above 0. Start must run before SetParam or SetColor, since it creates the
 * block and the material copy.
 */
using UnityEngine;

public class EnemyStateIcon : MonoBehaviour
{
    public GameObject EnemyIcon;
    public NumberObject IconTurnCount;
    protected SpriteRenderer EnemyStateSprite;

    protected MaterialPropertyBlock EnemyStateMPB;

    private int EnemyStateNum = 0;
    private int EnemyStateOldNum = 0;
    private int TurnCountNum = 0;


    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

        EnemyStateMPB = new MaterialPropertyBlock();

        EnemyStateSprite = EnemyIcon.gameObject.GetComponent<SpriteRenderer>();
        // Own material copy, so SetColor tints only this icon.
        EnemyStateSprite.sharedMaterial = Instantiate(EnemyStateSprite.sharedMaterial) as Material;
    }

    // Update is called once per frame
    void Update()
    {

        if (EnemyStateNum == 0) { EnemyIcon.SetActive(false); EnemyStateOldNum = 0; return; }

        if (EnemyStateNum != EnemyStateOldNum) { EnemyIcon.SetActive(true); SetParam(EnemyStateNum); EnemyStateOldNum = EnemyStateNum; }

        if (TurnCountNum > 0)
        {
            IconTurnCount.gameObject.SetActive(true);
            IconTurnCount.SetNumber(TurnCountNum);
        }
        else
        {
            IconTurnCount.gameObject.SetActive(false);
        }
    }

    public void SetColor(Color c)
    {
        EnemyStateSprite.sharedMaterial.SetColor("_Color", c);
    }

    public void SetParam(int num)
    {

        EnemyStateMPB.Clear();

        // The number is padded to two digits; for example, 3 loads StateIconTexture/elemental_03.
        var icontexture = ResourceManager.LoadTexture(string.Format("StateIconTexture/elemental_{0:00}", num));
        EnemyStateMPB.AddTexture("_MainTex", icontexture);
        EnemyStateSprite.SetPropertyBlock(EnemyStateMPB);
    }
}
