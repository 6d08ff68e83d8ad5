/*
 * Open shows one button per skill index, labelled with its skill-table name, and hides buttons
 * whose index has no record. A click passes that record's description to the UISkillInfoDlg above
 * this object.
 */
using UnityEngine;
using UnityEngine.UI;

// The player's skills (skill table indices, e.g. 500 meteo, 501 heal) by name; a click shows the description.
public class UISkillInfoList : MonoBehaviour
{
    public int[] skillIdx;
    public Button[] btnSkill;   // one per skillIdx
    public Text[] textName;     // one per skillIdx

    public void Open()
    {
        gameObject.SetActive(true);

        // The loop walks skillIdx, so btnSkill and textName need at least as many entries; buttons
        // past skillIdx keep their earlier state.
        for (int i = 0; i < skillIdx.Length; ++i)
        {
            SkillRecord record = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(skillIdx[i]);

            btnSkill[i].gameObject.SetActive(null != record);
            if (null != record)
            {
                textName[i].text = record.getName;
            }
        }
    }

    void OnClick_Skill(int _index)
    {
        SkillRecord record = XcSingleton<TableMgr>.Instance.skillTable.GetRecord(skillIdx[_index]);
        if (null == record)
            return;

        GetComponentInParent<UISkillInfoDlg>().SetDest(record.getDest);
    }

    void Awake()
    {
        for (int i = 0; i < btnSkill.Length; ++i)
        {
            // Copies the loop index so each listener keeps its own slot instead of the final value
            // of i.
            int index = i;
            btnSkill[i].onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnSkill[i].onClick.AddListener(() => OnClick_Skill(index));
        }
    }
}
