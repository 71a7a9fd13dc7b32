/*
 * The upgrades screen. It lists one UiUnlockItem per unlock, marking the owned ones. Selecting one
 * shows its title, description and cost; buy is offered only when it is not owned, the player has
 * the coins and its required upgrade is owned, and equip only when it is owned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScrUnlocks : UiScreen
{
    public UiUnlockItem unlockItemPrefab;
    public Transform itemContainer;
    public Text titleText, descriptionText, costText;
    public GameObject buyButton;
    public UiButtonWithText equipButton;
    public GameObject tutorialOverlay;
    public Sprite ownedBackground;

    private List<UiUnlockItem> items = new List<UiUnlockItem>();
    private int selected;

    void Awake()
    {
        foreach (Unlock u in Singleton<UnlockManager>.Instance.unlocks)
        {
            UiUnlockItem item = Instantiate(unlockItemPrefab, itemContainer);
            item.setUnlockItem(u, this);
            items.Add(item);
        }
    }

    protected override void SecondOnEnable()
    {
        displayTutorial(false);
        selectUnlock(selected);
    }

    public void selectUnlock(int id)
    {
        UnlockManager unlockManager = Singleton<UnlockManager>.Instance;
        Unlock u = unlockManager.unlocks[id];
        selected = id;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].setUnlocked(unlockManager.isUnlocked(i), unlockManager.isUsed(i), ownedBackground);
            items[i].selectItem(i == id);
        }

        titleText.text = u.title;
        descriptionText.text = u.description;
        costText.text = u.cost.ToString();

        bool owned = unlockManager.isUnlocked(id);
        bool requirementOwned = !u.requiresPreviousUpgrade || unlockManager.isUnlocked(u.requiresPreviousID);
        buyButton.SetActive(!owned && Singleton<MainManager>.Instance.getCurrency() >= u.cost && requirementOwned);
        equipButton.gameObject.SetActive(owned);
        if (owned)
        {
            equipButton.setText(unlockManager.isUsed(id) ? "Unequip" : "Equip");
        }
    }

    public void buySelected()
    {
        Singleton<UnlockManager>.Instance.buyUnlock(selected);
        selectUnlock(selected);
    }

    public void equipSelected()
    {
        Singleton<UnlockManager>.Instance.toggleUnlock(selected);
        selectUnlock(selected);
    }

    public void displayTutorial(bool show)
    {
        tutorialOverlay.SetActive(show);
    }
}
