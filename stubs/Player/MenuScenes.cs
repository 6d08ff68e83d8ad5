// Stand-in for the Unity project's menu scenes (Intro, Tutorial, Main, MasterTool) and UI prefabs, which are not written as scene files here.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Builder;

namespace Player
{
    /// <summary>
    /// Builds the menu side of the game in code for Engine: Register first runs Parts, which sets
    /// up, by component type, button captions, default fields and generated children such as one
    /// stage slot per map record. It then registers the Intro, Tutorial, Main and MasterTool scene
    /// builders and the UI prefab factories by path. Each scene builder calls Common first, for the
    /// camera and an EventSystem carrying UIDragControl, and Overlay last, so the UIMsgBoxMgr is
    /// added after the scene's dialogs. MainScene creates the option, nickname, skill and battle
    /// dialogs inactive and wires buttons that open them through Open, which skips a dialog that
    /// has been destroyed.
    /// </summary>
    public static class MenuScenes
    {
        // The string table's captions of the menu (indices of Table/StringTable): 60-81 as the data holds them,
        // 42-45 and 82-99 the ones the scenes add.
        public const int sStage = 60, sShop = 61, sMisstion = 62, sOption = 63, sPost = 64, sStart = 65, sUpgrade = 66,
            sUnlock = 67, sClose = 68, sOk = 69, sCancel = 70, sReward = 77, sLanguage = 79, sSave = 80, sLoad = 81,
            sMenuHelp = 42, sPlayHelp = 43, sGameTitle = 44, sGameDest = 45,
            sLoading = 82, sRank = 83, sSound = 84, sMusic = 85, sFacebook = 86, sControls = 87, sStory = 88, sRestore = 89,
            sBug = 90, sSend = 91, sNickName = 92, sSkill = 93, sReview = 94, sAdDelete = 95, sWatchAd = 96, sExchange = 97, sBuy = 98, sLevelUp = 99;

        public static void Register()
        {
            Parts();
            Engine.RegisterScene("Intro", IntroScene);
            Engine.RegisterScene("Tutorial", TutorialScene);
            Engine.RegisterScene("Main", MainScene);
            Engine.RegisterScene("MasterTool", MasterToolScene);

            Engine.RegisterPrefab("UI/MsgBox", () => Add<UIMsgBox>("MsgBox").gameObject);
            Engine.RegisterPrefab("UI/loading", () => { GameObject go = Obj("loading"); LocalLabel(go.transform, sLoading); return go; });
            Engine.RegisterPrefab("UI/UIMisstionSlot", () => Add<UIMisstionSlot>("UIMisstionSlot").gameObject);
            Engine.RegisterPrefab("UI/UIPostSlot", () => Add<UIPostItem>("UIPostSlot").gameObject);
            Engine.RegisterPrefab("UI/UIShotStatSlot", () => Add<UIShotStatSlot>("UIShotStatSlot").gameObject);
            Engine.RegisterPrefab("UI/UIBugSlot", () => Add<UIBugSlot>("UIBugSlot").gameObject);
            Engine.RegisterPrefab("UI/UITutorialPopupDlg", () => Add<UITutorialPopupDlg>("UITutorialPopupDlg").gameObject);
            Engine.RegisterPrefab("UI/UIGoldShopDlg", () => Add<UIGoldShopDlg>("UIGoldShopDlg", null, d =>
            {
                Monetary(d.transform, UIShowMonetary.eSHOW_KIND.gold);
                int[,] change = { { 10, 1000 }, { 50, 5500 }, { 100, 12000 } };   // cash -> gold
                for (int i = 0; i < 3; ++i)
                {
                    int index = i;
                    Add<UIInappHomeSlot_ChangeCash>("change" + i, d.transform, s => { s.needGold = change[index, 0]; s.rewardSeed = change[index, 1]; });
                }
                Add<UIInappHomeSlot_ads>("ads", d.transform, s => s.rewardType = eREWARD_TYPE.gold);
            }).gameObject);
            Engine.RegisterPrefab("UI/UICashShopDlg", () => Add<UICashShopDlg>("UICashShopDlg", null, d =>
            {
                Monetary(d.transform, UIShowMonetary.eSHOW_KIND.cash);
                for (int i = 0; i < 3; ++i)
                {
                    int index = i;
                    Add<UIInappHomeSlot_BuyCash>("buy" + i, d.transform, s => s.rewardGold = index);   // the gold packs sold for money
                }
                Add<UIInappHomeSlot_ads>("ads", d.transform, s => s.rewardType = eREWARD_TYPE.cash);
            }).gameObject);
        }

        // What the prefabs and nested objects hold, type by type.
        static void Parts()
        {
            Leave<UIMsgBoxMgr>("loading");
            Leave<UIMainDlg>("msgbox", "tower", "worker", "sword", "archer", "speer", "catapult");

            Caption("btnStart", sStart); Caption("btnMap", sStage); Caption("btnMisstion", sMisstion); Caption("btnShop", sShop);
            Caption("btnOption", sOption); Caption("btnPost", sPost); Caption("btnReview", sReview); Caption("btnAdDelete", sAdDelete);
            Caption("btnClose", sClose); Caption("btnOk", sOk); Caption("btnCenterOk", sOk); Caption("btnCancel", sCancel);
            Caption("btnRank", sRank); Caption("btnReward", sReward); Caption("btnFacebook", sFacebook); Caption("btnCont", sControls);
            Caption("btnStory", sStory); Caption("btnResetInapp", sRestore); Caption("btnBug", sBug); Caption("btnLange", sLanguage);
            Caption("btnSave", sSave); Caption("btnLoad", sLoad); Caption("btnOpen", sUnlock); Caption("btnUp", sUpgrade);
            Caption("btnSend", sSend); Caption("btnLeft", "<"); Caption("btnRight", ">"); Caption("btnEnter", sWatchAd);
            Caption("toggleSound", sSound); Caption("toggleBgm", sMusic); Caption("toggleEffectSound", sSound); Caption("toggleBgmSound", sMusic);
            Caption<UIInappHomeSlot_BuyCash>("btnClick", sBuy); Caption<UIInappHomeSlot_ChangeCash>("btnClick", sExchange);
            Caption<UIStageDlg>("btnShop", sShop); Caption<UIShopDlg>("btnUp", sLevelUp); Caption<UIIntroDlg>("btnStart", "Start");
            Caption<UIBattleDlg>("btnLocalPlay", sStart); Caption<UIBattleDlg>("btnPlay", "Online");
            // the pictures, as text
            Caption("openImg", "[open]"); Caption("closeImg", "[locked]"); Caption("readyImg", "[ready]");
            Caption("alarmMisstion", "(!)"); Caption("alarmShop", "(!)"); Caption("alarmPost", "(!)");
            Caption("biComplete", "[complete]"); Caption("biReward", "[reward ready]");
            Caption<UIPostItem>("gold", "[gold]"); Caption<UIPostItem>("seed", "[cash]"); Caption<UIPostItem>("imgOnlyText", "[message]");
            foreach (string fx in new[] { "fxTower", "fxWorker", "fxSword", "fxArcher", "fxSpeer", "fxCatapult" }) Caption(fx, "(selected)");

            Defaults<UIStar>(s => s.starList = Objs(s.transform, "star", 3).Select(g => { g.AddComponent<Text>().text = "*"; return g; }).ToArray());
            Defaults<UIShotStatSlot>(s => { s.normal = Color.white; s.needGold = Color.red; s.maxlevel = Color.yellow; });
            Part<UIStageSlotList>(s =>
            {
                s.list = (RectTransform)Obj("list", s.transform).transform;
                XcSingleton<TableMgr>.Instance.CheckLoad();
                var maps = XcSingleton<TableMgr>.Instance.mapTable.getRecordList;
                int count = maps.Count > 0 ? maps.Keys.Max() : 0;
                s.stageList = new UIStageSlot[count];
                for (int i = 0; i < count; ++i)
                {
                    int x = i * 200;
                    s.stageList[i] = Add<UIStageSlot>("stage" + (i + 1), s.list, slot => slot.transform.localPosition = new Vector3(x, 0f, 0f));
                }
            });
            Part<UISkillInfoList>(s =>
            {
                s.skillIdx = new[] { 500, 501 };
                s.btnSkill = Many<Button>(s.transform, "btnSkill", s.skillIdx.Length);
                s.textName = s.btnSkill.Select(b => Label(b.transform, "", "textName")).ToArray();
            });
            Defaults<UILanguageDlg>(d =>
            {
                string[] names = { "English", "日本語", "한국어", "中文(繁體)", "Русский", "Español" };
                d.toggleLanguage = Many<Toggle>(d.transform, "toggleLanguage", names.Length, (t, i) => Label(t.transform, names[i]));
            });
            Defaults<UITouchMoveDlg>(d => d.toggleDelta = Many<Toggle>(d.transform, "toggleDelta", 5, (t, i) => Label(t.transform, (i + 1).ToString())));
            Defaults<UITutorialPopupDlg>(d =>
            {
                d.pageList = Objs(d.transform, "page", 2);
                LocalLabel(d.pageList[0].transform, sMenuHelp);
                LocalLabel(d.pageList[1].transform, sPlayHelp);
            });
            Caption<UIMasterTool>("btnBugList", "Bug list"); Caption<UIMasterTool>("btnBugClear", "Clear bugs");
            Caption<UIMasterTool>("btnPostList", "Post list"); Caption<UIMasterTool>("btnPostAdd", "Add post");
            Caption<UIMasterTool>("btnPostClear", "Clear posts");
            Caption<UIBugSlot>("btnClick", "Select"); Caption<UIBugSlot>("btnReward", "Delete");
        }

        // What every UI scene holds: the camera, the event system (with the drag threshold) and, over the rest,
        // the message box manager.
        static void Common()
        {
            MainCamera(new Vector3(0f, 20f, 0f));
            Add<EventSystem>("EventSystem", null, e => AddTo<UIDragControl>(e.gameObject));
        }

        static void Overlay()
        {
            Add<UIMsgBoxMgr>("UIMsgBoxMgr");
        }

        static UIShowMonetary Monetary(Transform parent, UIShowMonetary.eSHOW_KIND kind)
        {
            return Add<UIShowMonetary>(kind.ToString(), parent, m => m.showKind = kind);
        }

        static void IntroScene()
        {
            Common();
            Add<UIIntroDlg>("UIIntroDlg");
            Overlay();
        }

        // The story (in the Unity project a timeline of pages): its text, and a button wired on to the menu.
        static void TutorialScene()
        {
            Common();
            Transform story = Obj("story").transform;
            LocalLabel(story, sGameTitle, "title");
            LocalLabel(story, sGameDest, "dest");
            Button(story, "btnNext", GameBaseMgr.Instance.OpenMainScene, "Next");
            Overlay();
        }

        static void MainScene()
        {
            Common();

            // the 3D menu stage: the tower and the five unit stands
            Transform stage = Obj("Stage", null, true, false).transform;
            Transform towerPos = At(Obj("towerPos", stage, true, false).transform, 0f, 0f, 6f);
            Transform[] userPos = new Transform[5];
            for (int i = 0; i < userPos.Length; ++i)
            {
                userPos[i] = At(Obj("userPos" + i, stage, true, false).transform, -6f + i * 3f, 0f, 0f, 180f);
            }

            Add<UIMainDlg>("UIMainDlg", null, m =>
            {
                m.towerPos = towerPos;
                m.userPos = userPos;

                // the counters on the gold and cash buttons, and the level bar
                m.btnGold = Obj("btnGold", m.transform).AddComponent<Button>();
                Add<UIShowGold>("gold", m.btnGold.transform);
                m.btnCash = Obj("btnCash", m.transform).AddComponent<Button>();
                Add<UIShowCash>("cash", m.btnCash.transform);
                Add<UIShowLevel>("level", m.transform);

                Fill(m);
                m.alarmShop.SetActive(false);   // no news in the shop: the game never raises this one

                // the dialogs the scene opens through its own buttons
                UIOptionEtcDlg etc = Add<UIOptionEtcDlg>("optionEtcDlg", m.transform, null, false);
                Button(m.transform, "btnSound", () => Open(etc), "♪");
                UINickNameDlg nick = Add<UINickNameDlg>("nickNameDlg", m.transform, null, false);
                Button(m.optionDlg.transform, "btnNickName", () => Open(nick), sNickName);
                UISkillInfoDlg skill = Add<UISkillInfoDlg>("skillInfoDlg", m.transform, null, false);
                Button(m.shopDlg.transform, "btnSkillInfo", () => Open(skill), sSkill);
                UIBattleDlg battle = Add<UIBattleDlg>("battleDlg", m.transform, null, false);
                Button(m.stageDlg.transform, "btnBattle", () => Open(battle), "Battle");

                // the shop's purse and equipment slot
                Monetary(m.shopDlg.transform, UIShowMonetary.eSHOW_KIND.gold);
                Monetary(m.shopDlg.transform, UIShowMonetary.eSHOW_KIND.cash);
                Add<UIEquipSlot>("equipSlot", m.shopDlg.transform);

                // the title banner (closes itself) and the fade
                Add<UITitleDlg>("titleDlg", m.transform, t =>
                {
                    t.textTitle = LocalLabel(t.transform, sGameTitle, "textTitle").text;
                    t.textDest = LocalLabel(t.transform, sGameDest, "textDest").text;
                });
                Add<UIFade>("fade", m.transform, null, false);
            });
            Overlay();
        }

        // a scene-wired listener skips a destroyed target, as Unity's persistent calls do
        static void Open(UIBaseDlg dlg)
        {
            if (null != dlg) dlg.Open();
        }

        static void MasterToolScene()
        {
            Common();
            Add<UIMasterTool>("UIMasterTool");
            Overlay();
        }
    }
}
