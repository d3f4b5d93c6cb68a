/*
 * Shows a PVP participant list. Show sets the participant count text, starts a coroutine to fill
 * the list and shows the view. The coroutine fills the existing prefab with the first fighter.
 * Then, for each further fighter, it clones the prefab's layout, waits one fixed update, appends
 * the clone to the scroll area and sets it up, pausing 0.2 s between rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GangWarSlotsPVPScreen : GenericMenus.GM_UIView
{
    [SerializeField]
    public tk2dUIScrollableArea autoScrollableArea;
    [SerializeField]
    private GangWarSlots_ParticipantUI prefabForParticipant;
    [SerializeField]
    private TextMesh participants;

    private void onShowMoreButtonPressed()
    {
        
    }
    IEnumerator AddSomeItemsAuto(List<fightersBo> fighters)
    {
        int numToAdd = fighters.Count;
        // fighters[0] is read unconditionally, so an empty list throws here.
        prefabForParticipant.Setup(Constants.getNameFromItemID(fighters[0].selectedchracterId), fighters[0].name, fighters[0].Level, fighters[0].GangId, string.Empty, string.Empty, true);
        for (int i = 1; i < numToAdd;i++ )
        {
            tk2dUILayout layout = (tk2dUILayout)tk2dUILayout.Instantiate(prefabForParticipant.GetComponent<tk2dUILayout>());
            yield return new WaitForFixedUpdate();
            autoScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(layout, tk2dUILayoutItem.FixedSizeLayoutItem(), autoScrollableArea.ContentLayoutContainer.ItemCount);
            layout.gameObject.SetActive(true);
            layout.transform.localPosition = new Vector3(0f, layout.transform.localPosition.y, -0.01f);
            // The last flag alternates by index: row 0 true, row 1 false, row 2 true.
            layout.GetComponent<GangWarSlots_ParticipantUI>().Setup(Constants.getNameFromItemID(fighters[i].selectedchracterId), fighters[i].name, fighters[i].Level, fighters[i].GangId, string.Empty, string.Empty, i % 2 == 0);
            
            yield return new WaitForSeconds(0.2f);
        }
    }
    public void Show( List<fightersBo> fighters, int totalUsers)
    {
        participants.text = totalUsers.ToString() + " PARTICIPANTS";
        StartCoroutine(AddSomeItemsAuto(fighters));
        base.Show();
    }


}
