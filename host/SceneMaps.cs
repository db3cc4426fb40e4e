// The maps gallery and the save slots, built in code the way Unity would load them from the scene
// file: the flight overlay's maps screen (slot scroller, context buttons, seed field, bug report),
// the main menu's gallery (save the current world into a slot: COLLECT / OVERRIDE), and the rank
// and run score displays. Blank placeholder art: grey slot images, a plain material on each model.
using UnityEngine;
using UnityEngine.UI;

public static partial class FlightScene
{
    const float SlotDistance = 300f;

    /// <summary>The flight overlay's maps screen (OverlayManager.saveOverlay): slide between slots, save, create, load, delete.</summary>
    static void BuildMaps(GameObject maps, OverlayManager overlayManager)
    {
        Transform t = maps.transform;
        Label(t, "Maps Header", "MAPS", 960, 900, 40);
        HorizontalScrollMenu scroller = SlotScroller(t);
        Add<UIReportBug>(scroller.gameObject, "scroller", scroller);

        GameObject buttons = Obj("Map Buttons", t);
        MenuContextButtons context = buttons.AddComponent<MenuContextButtons>();
        Button b1 = MakeButton(buttons.transform, "Button 1", "SAVE CURRENT MAP", 400, context.OnButton01Submit);
        Button b2 = MakeButton(buttons.transform, "Button 2", "CREATE MAP", 340, context.OnButton02Submit);
        Button b3 = MakeButton(buttons.transform, "Button 3", "BACK", 280, context.OnButton03Submit);
        Text seed = Label(buttons.transform, "Seed", "", 960, 480);
        Text enterSeed = Label(buttons.transform, "Enter Seed", "ENTER A SEED", 960, 420);
        Text explanation = Label(buttons.transform, "Seed Explanation", "Type a word or a number, then press enter.", 960, 320);
        // The seed field: typed text, then InputFieldSubmit (MenuContextButtons.Update) creates the map.
        GameObject seedField = Obj("Seed Field", buttons.transform, typeof(InputField));
        seedField.transform.localPosition = V(960, 370, 0);
        Set(context, "text01", b1.GetComponentInChildren<Text>(), "text02", b2.GetComponentInChildren<Text>(),
            "text03", b3.GetComponentInChildren<Text>(), "button01", b1, "button02", b2, "button03", b3,
            "overlayManager", overlayManager, "inputSeed", seedField.GetComponent<InputField>(), "textSeed", seed,
            "enterSeed", enterSeed, "textSeedExplanation", explanation, "scroller", scroller);
        scroller.buttons = context;
    }

    /// <summary>The main menu's gallery (MenuManager.gallery): store the current world into a slot.</summary>
    static void BuildGallery(GameObject gallery, MenuManager menuManager, OverlayManager overlayManager)
    {
        Transform t = gallery.transform;
        Label(t, "Gallery Header", "COLLECTION", 960, 900, 40);
        HorizontalScrollMenu scroller = SlotScroller(t);

        GameObject notification = Engine.Prefab("Notification", typeof(RectTransform));
        Label(notification.transform, "Message", "MAP SAVED", 0, 0);
        GameObject ok = Obj("OK", notification.transform, typeof(Button));
        Label(ok.transform, "Label", "OK", 0, -40);
        Dismissable(notification, ok);
        NotificationDispatcher notifications = Add<NotificationDispatcher>(Obj("Notifications", t),
            "notifications", new System.Collections.Generic.List<GameObject> { notification });
        notifications.targetTransform = (RectTransform)notifications.transform;

        GameObject buttons = Obj("Slot Buttons", t);
        SaverContextButtons context = buttons.AddComponent<SaverContextButtons>();
        Button b1 = MakeButton(buttons.transform, "Button 1", "COLLECT", 400, context.OnButton01Submit);
        Button b2 = MakeButton(buttons.transform, "Button 2", "BACK", 340, menuManager.BackToBaseLayer);
        Set(context, "scroller", scroller, "overlayManager", overlayManager, "notifications", notifications,
            "button01", b1, "button02", b2, "text01", b1.GetComponentInChildren<Text>(), "text02", b2.GetComponentInChildren<Text>());
        scroller.buttons = context;
    }

    /// <summary>A slot scroller: its content parent holds one empty slot as placed in the scene (the
    /// scroller replaces it by one slot per saved world); the slot prefab has an image and a model.</summary>
    static HorizontalScrollMenu SlotScroller(Transform parent)
    {
        GameObject slotPrefab = Slot(null);
        GameObject scroller = Obj("Slot Scroller", parent);
        scroller.transform.localPosition = V(960, 640, 0);
        GameObject content = Obj("Slots", scroller.transform);
        Slot(content.transform);
        return Add<HorizontalScrollMenu>(scroller, "elementDistance", SlotDistance, "contentParent", (RectTransform)content.transform,
            "slotPrefab", slotPrefab);
    }

    /// <summary>A map slot: an image that lights up while focused, and a model painted with the world's colours.</summary>
    static GameObject Slot(Transform parent)
    {
        GameObject slot = parent == null ? Engine.Prefab("Map Slot", typeof(RectTransform), typeof(Image)) : Obj("Map Slot", parent, typeof(Image));
        GameObject model = Obj("Model", slot.transform, typeof(MeshRenderer));
        model.GetComponent<MeshRenderer>().sharedMaterial = Mat("Map Model");
        Add<GalleryInteractable>(slot, "bType", GalleryInteractable.ButtonType.EmptySlot, "selectedColor", Color.white,
            "defaultColor", new Color(0.5f, 0.5f, 0.5f, 0.5f), "modelRenderer", model.GetComponent<MeshRenderer>());
        return slot;
    }

    /// <summary>The online ranks beside the main menu's highscore and best combo, and the run score on the run-end overlay.</summary>
    static void BuildRankDisplays(Transform menu, Transform progress)
    {
        Label(menu, "Highscore Rank", "NO ONLINE RANK", 1700, 660).gameObject.AddComponent<UIHighscoreRank>();
        Label(menu, "Best Combo Rank", "NO ONLINE RANK", 1700, 560).gameObject.AddComponent<UIComboRank>();
        Label(progress, "Run End Score Label", "SCORE", 760, 840);
        Label(progress, "Run End Score", "0", 820, 840).gameObject.AddComponent<UIRunScoreDisplay>();
    }

    /// <summary>What the shown slot screen offers, for the state line: the slots (focused one in
    /// brackets) and the active context buttons, texts and seed field; empty when none is shown.</summary>
    public static string SlotsState()
    {
        HorizontalScrollMenu scroller = Object.FindObjectOfType<HorizontalScrollMenu>();
        if (scroller == null || scroller.content == null) return "";
        var slots = new System.Collections.Generic.List<string>();
        for (int i = 0; i < scroller.content.Count; i++)
        {
            GalleryInteractable slot = scroller.content[i];
            string name = slot == null ? "gone" : slot.bType == GalleryInteractable.ButtonType.OccupiedSlot ? "map" : "empty";
            slots.Add(i == scroller.focus ? "[" + name + "]" : name);
        }
        var shown = new System.Collections.Generic.List<string>();
        foreach (Text text in scroller.buttons.GetComponentsInChildren<Text>())
            if (text.text != "") shown.Add(text.text);
        InputField seed = scroller.buttons.GetComponentInChildren<InputField>();
        return " | slots " + string.Join(" ", slots) + " | " + string.Join(" / ", shown)
            + (seed != null ? " | seed field \"" + seed.text + "\"" : "");
    }
}
