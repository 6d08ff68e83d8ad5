/*
 * Main menu controller, reached elsewhere through its singleton instance. Awake closes every
 * sub-dialog except the stage list, wires each assigned button to a click sound plus its handler,
 * then Init builds the preview tower and soldiers at fixed anchor points. Each soldier reset
 * spawns its entity once and reuses it, while the tower is destroyed and rebuilt; both then
 * re-apply looks from the stat data. ResetSoldier routes a stat kind to the matching reset. Update
 * spins the soldier previews, keeps the mission and post badges in sync, hides the ad-removal
 * button once ads are owned, and handles the back-key exit prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainDlg : MonoSingletonBase<UIMainDlg>
{
    public Button btnOption;
    public Button btnMap;
    public Button btnMisstion;
    public Button btnGold;
    public Button btnCash;
    public Button btnShop;
    public Button btnPost;
    public Button btnReview;
    public Button btnAdDelete;

    public GameObject alarmMisstion;
    public GameObject alarmShop;
    public GameObject alarmPost;

    public UIStageDlg stageDlg;
    public UIOptionDlg optionDlg;
    public UIMisstionDlg misstionDlg;
    public UIShopDlg shopDlg;
    public UIMenuReadyDlg readyDlg;
    public UIPostDlg postDlg;
    public UITouchMoveDlg touchMoveDlg;
    public UIBugDlg bugDlg;
    public UILanguageDlg languageDlg;
    public UIShopCharUpDlg shopcharupDlg;

    //  Character
    public Transform towerPos;
    /// <summary>
    /// Anchor slots in order worker 0, sword 1, archer 2, spear 3, catapult 4; the reset methods
    /// read up to index 4, so the array needs at least five entries.
    /// </summary>
    public Transform[] userPos;
    public Tower tower;
    /// <summary>
    /// Each preview stays null until its reset spawns it; the sword, archer, spear and catapult
    /// only spawn once their stat level is above zero.
    /// </summary>
    public Entity worker;
    public Entity sword;
    public Entity archer;
    public Entity speer;
    public Entity catapult;

    /// <summary>
    /// Selection highlights, one per stat kind; SetSelect turns on at most one of them.
    /// </summary>
    public GameObject fxTower;
    public GameObject fxWorker;
    public GameObject fxSword;
    public GameObject fxArcher;
    public GameObject fxSpeer;
    public GameObject fxCatapult;

    private float m_time;

    /// <summary>
    /// Each highlight is on only when its kind matches, so NONE, as passed from Awake, hides all
    /// six; none of the six fields is null-checked, so all must be assigned.
    /// </summary>
    public void SetSelect(eSTAT_KIND _kind)
    {
        fxTower.gameObject.SetActive(_kind == eSTAT_KIND.TOWER);
        fxWorker.gameObject.SetActive(_kind == eSTAT_KIND.WORKER);
        fxSword.gameObject.SetActive(_kind == eSTAT_KIND.SWORD);
        fxArcher.gameObject.SetActive(_kind == eSTAT_KIND.ARCHER);
        fxSpeer.gameObject.SetActive(_kind == eSTAT_KIND.SPEAR);
        fxCatapult.gameObject.SetActive(_kind == eSTAT_KIND.CATAPULT);
    }

    /// <summary>
    /// Plays the fx/GlowGold effect at the "weapon" or "shield" point of a spawned preview. The
    /// worker reacts only to attack; the tower kind, other stats and soldiers not yet spawned do
    /// nothing.
    /// </summary>
    public void EquipEffect(eSTAT_KIND _index, eSTAT _stat)
    {
        switch (_index)
        {
            case eSTAT_KIND.WORKER:
                if (worker != null && _stat == eSTAT.attack)
                {
                    EffectMgr.Instance.Play(worker, "fx/GlowGold", "weapon", 2.5f, false);
                }
                break;
            case eSTAT_KIND.SWORD:
                if (sword != null)
                {
                    if (_stat == eSTAT.attack)
                    {
                        EffectMgr.Instance.Play(sword, "fx/GlowGold", "weapon", 2.5f, false);
                    }
                    else if (_stat == eSTAT.defence)
                    {
                        EffectMgr.Instance.Play(sword, "fx/GlowGold", "shield", 2.5f, false);
                    }
                }
                break;
            case eSTAT_KIND.ARCHER:
                if (archer != null)
                {
                    if (_stat == eSTAT.attack)
                    {
                        EffectMgr.Instance.Play(archer, "fx/GlowGold", "weapon", 2.5f, false);
                    }
                    else if (_stat == eSTAT.defence)
                    {
                        EffectMgr.Instance.Play(archer, "fx/GlowGold", "shield", 2.5f, false);
                    }
                }
                break;
            case eSTAT_KIND.SPEAR:
                if (speer != null)
                {
                    if (_stat == eSTAT.attack)
                    {
                        EffectMgr.Instance.Play(speer, "fx/GlowGold", "weapon", 2.5f, false);
                    }
                    else if (_stat == eSTAT.defence)
                    {
                        EffectMgr.Instance.Play(speer, "fx/GlowGold", "shield", 2.5f, false);
                    }
                }
                break;
            case eSTAT_KIND.CATAPULT:
                if (catapult != null)
                {
                    if (_stat == eSTAT.attack)
                    {
                        EffectMgr.Instance.Play(catapult, "fx/GlowGold", "weapon", 2.5f, false);
                    }
                    else if (_stat == eSTAT.defence)
                    {
                        EffectMgr.Instance.Play(catapult, "fx/GlowGold", "shield", 2.5f, false);
                    }
                }
                break;
        }
    }

    // ------------------------------  Tower  ---------------------------
    public void Init()
    {
        // Each reset reads the current stat data, so calling Init again refreshes every preview.
        Reset_Tower();
        Reset_Worker();
        Reset_Sword();
        Reset_Archer();
        Reset_Spear();
        Reset_Catapult();
    }

    public void Reset_Catapult()
    {
        // A level of 0 or less means the unit is locked, so nothing is built, and an already
        // spawned entity is left untouched.
        if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.CATAPULT).lv <= 0)
        {
            return;
        }

        if (null == catapult)
        {
            catapult = EntityMgr.Instance.Create(eENTITY_TYPE.USER, 6, userPos[4].position, userPos[4].rotation);

        }
        // The catapult gets no equipment swap; it only restarts its attack animation.
        catapult.getAnimation.Play("attack", 1f, false, 0.1f);
    }
    public void Reset_Spear()
    {
        if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.SPEAR).lv <= 0)
        {
            return;
        }

        if (null == speer)
        {
            speer = EntityMgr.Instance.Create(eENTITY_TYPE.USER, 4, userPos[3].position, userPos[3].rotation);

        }
        // Weapon and shield indices are re-applied on every call, so an upgrade shows on an
        // existing preview without creating it again.
        speer.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.SPEAR), 1));
        speer.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.SPEAR), 1));
        speer.getAnimation.Play("attack", 1f, false, 0.1f);
    }

    public void Reset_Archer()
    {
        if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.ARCHER).lv <= 0)
        {
            return;
        }

        if (null == archer)
        {
            archer = EntityMgr.Instance.Create(eENTITY_TYPE.USER, 3, userPos[2].position, userPos[2].rotation);
        }
        archer.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.ARCHER), 1));
        archer.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.ARCHER), 1));
        archer.getAnimation.Play("attack", 1f, false, 0.1f);
    }

    public void Reset_Sword()
    {
        if (GameInfoMgr.Instance.statData.GetStatUpData(eSTAT_KIND.SWORD).lv <= 0)
        {
            return;
        }

        if (null == sword)
        {
            sword = EntityMgr.Instance.Create(eENTITY_TYPE.USER, 2, userPos[1].position, userPos[1].rotation);

        }
        sword.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.SWORD), 1));
        sword.getModel.SetEquip(new InvenData(1, GameInfoMgr.Instance.statData.GetShieldIdx(eSTAT_KIND.SWORD), 1));
        sword.getAnimation.Play("attack", 1f, false, 0.1f);
    }

    /// <summary>
    /// Goes through the singleton Instance rather than this object, so it acts on the live main
    /// menu; NONE and any other kind fall through and do nothing.
    /// </summary>
    public void ResetSoldier(eSTAT_KIND _index)
    {
        switch (_index)
        {
            case eSTAT_KIND.TOWER: MonoSingletonBase<UIMainDlg>.Instance.Reset_Tower(); break;
            case eSTAT_KIND.WORKER: MonoSingletonBase<UIMainDlg>.Instance.Reset_Worker(); break;
            case eSTAT_KIND.SWORD: MonoSingletonBase<UIMainDlg>.Instance.Reset_Sword(); break;
            case eSTAT_KIND.ARCHER: MonoSingletonBase<UIMainDlg>.Instance.Reset_Archer(); break;
            case eSTAT_KIND.SPEAR: MonoSingletonBase<UIMainDlg>.Instance.Reset_Spear(); break;
            case eSTAT_KIND.CATAPULT: MonoSingletonBase<UIMainDlg>.Instance.Reset_Catapult(); break;
        }
    }

    public void Reset_Worker()
    {
        // Unlike the other soldiers the worker has no level check, so it is always spawned; it
        // gets only a weapon, no shield.
        if (null == worker)
        {
            worker = EntityMgr.Instance.Create(eENTITY_TYPE.USER, 1, userPos[0].position, userPos[0].rotation);

        }
        worker.getModel.SetEquip(new InvenData(0, GameInfoMgr.Instance.statData.GetWeaponIdx(eSTAT_KIND.WORKER), 1));
        worker.getAnimation.Play("attack", 1f, false, 0.1f);
    }

    /// <summary>
    /// The tower model is rebuilt on every call from the prefab path in the stat data, so an
    /// upgrade can swap the whole model.
    /// </summary>
    public void Reset_Tower()
    {
        string path = GameInfoMgr.Instance.statData.GetPath(eSTAT_KIND.TOWER);

        if (tower != null)
        {
            // Unity defers Destroy to the end of the frame, so the old and new towers both exist
            // until then.
            Destroy(tower.gameObject);
        }

        GameObject res = ResUtil.CreateGameObject(path, towerPos);

        // If the new prefab has no Tower component, tower becomes null, the tilt is skipped, and
        // this field no longer tracks the created object.
        tower = res.GetComponent<Tower>();

        if (null != tower)
        {
            // Tilts the model 90 degrees about the negative X axis.
            tower.transform.localRotation = Quaternion.AngleAxis(90f, Vector3.left);
        }
    }

    // ------------------------------  Callback  ---------------------------
    void OnClick_option()
    {
        optionDlg.Open();
    }
    void OnClick_Map()
    {
        stageDlg.Open();
    }
    void OnClick_Misstion()
    {
        misstionDlg.Open();
    }
    void OnClick_Gold()
    {
        UIGoldShopDlg.OpenDlg();
    }
    void OnClick_Cash()
    {
        UICashShopDlg.OpenDlg();
    }
    void OnClick_Shop()
    {
        shopDlg.Open(1);
    }

    /// <summary>
    /// Opens the review link, hides the button, credits the review mission and persists the
    /// "review" flag that Awake checks.
    /// </summary>
    void OnClick_Review()
    {
        Application.OpenURL(Define.review_url);
        btnReview.gameObject.SetActive(false);
        GameInfoMgr.Instance.misstionData.SetMisstion(eMISSTION_TYPE.review);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("review", true);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    void OnClick_Post()
    {
        // Taps are ignored while a request is in flight. Before the HTTP layer is initialized, a
        // tap either starts the cloud sign-in or, if already signed in, sends the login request,
        // and the user must tap again; only an initialized session fetches the post list behind a
        // loading indicator.
        if(HttpMgr.Instance.isConnecting)
        {
            return;
        }

        if(!HttpMgr.Instance.isInit)
        {
            if(!CloudMgr.Instance.IsLogin())
            {
                CloudMgr.Instance.Login();
                return;
            }

            CheckLogin();
            return;
        }

        MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenLoading();
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.postInfo);
    }

    void OnClick_AdDelete()
    {
        InappMgr.Instance.BuyProductID(InappMgr.Instance.getAddDelete);
    }

    /// <summary>
    /// Copies the Google Play player id and name into the HTTP login request before sending it, so
    /// the cloud sign-in must already have completed.
    /// </summary>
    public void CheckLogin()
    {
        HttpMgr.Instance.uuid = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player.playerId;
        HttpMgr.Instance.login.nickName = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player.name;
        HttpMgr.Instance.SendHttp(HttpMgr.Instance.login);
    }

    //  Char
    public override void Awake()
    {
        base.Awake();

        GameBaseMgr.Instance.CheckLoad();

        // The stage dialog is left open on entry and every other sub-dialog is closed here; none
        // of these fields is null-checked, so each must be assigned.
        stageDlg.Open();
        optionDlg.Close();
        misstionDlg.Close();
        shopDlg.Close();
        readyDlg.Close();
        touchMoveDlg.Close();
        bugDlg.Close();
        languageDlg.Close();
        postDlg.Close();
        shopcharupDlg.Close();

        if (null != btnOption)
        {
            // The sound listener is added before the handler, and UnityEvent invokes listeners in
            // the order added, so the click sound plays first; every button below follows the same
            // pattern.
            btnOption.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnOption.onClick.AddListener(OnClick_option);
        }

        if (null != btnMap)
        {
            btnMap.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnMap.onClick.AddListener(OnClick_Map);
        }

        if (null != btnMisstion)
        {
            btnMisstion.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnMisstion.onClick.AddListener(OnClick_Misstion);
        }

        if (null != btnGold)
        {
            btnGold.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnGold.onClick.AddListener(OnClick_Gold);
        }

        if (null != btnCash)
        {
            btnCash.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnCash.onClick.AddListener(OnClick_Cash);
        }

        if (null != btnShop)
        {
            btnShop.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnShop.onClick.AddListener(OnClick_Shop);
        }

        if (null != btnPost)
        {
            btnPost.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnPost.onClick.AddListener(OnClick_Post);
        }

        if (null != btnReview)
        {
            btnReview.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnReview.onClick.AddListener(OnClick_Review);

            // Once the persisted flag is set, the button stays hidden on later launches.
            if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("review", false))
            {
                btnReview.gameObject.SetActive(false);
            }
        }

        if (null != btnAdDelete)
        {
            btnAdDelete.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnAdDelete.onClick.AddListener(OnClick_AdDelete);
        }


        // Previews are built after the dialogs are set up, and selection starts with no highlight.
        Init();
        SetSelect(eSTAT_KIND.NONE);
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so the previews and dialogs exist before the tutorial
        // popup, the mission and daily reward checks, and the server post and version checks.
        UITutorialPopupDlg.Checking(MonoSingletonBase<UIMsgBoxMgr>.Instance.transform, UITutorialPopupDlg.eSTAT.MENU);

        GameInfoMgr.Instance.misstionData.GameResult_star();
        GameInfoMgr.Instance.misstionData.CheckDayReward();
        HttpMgr.Instance.CheckPost();
        HttpMgr.Instance.CheckVersion();
    
        // Without the ad-removal purchase the banner shows and the purchase button is offered;
        // with it, both are hidden.
        if(!InappMgr.Instance.IsAdsHave())
        {
            AdMgr.Instance.OpenBanner();

            if(null != btnAdDelete)
            {
                btnAdDelete.gameObject.SetActive(true);
            }
        }
        else
        {
            AdMgr.Instance.CloseBanner();

            if (null != btnAdDelete)
            {
                btnAdDelete.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The back key is handled before the previews rotate and the badges refresh.
        ExitUpdate();
        Rotate(worker);
        Rotate(sword);
        Rotate(archer);
        Rotate(speer);
        Rotate(catapult);

        // Badges are toggled only when their state differs, avoiding a SetActive call every frame.
        if (null != alarmMisstion)
        {
            bool is_complete = GameInfoMgr.Instance.misstionData.IsCompleteMisstion();
            if (alarmMisstion.activeSelf != is_complete)
            {
                alarmMisstion.SetActive(is_complete);
            }
        }

        if (null != alarmPost)
        {
            bool is_have = HttpMgr.Instance.IsHavePost();
            if (alarmPost.activeSelf != is_have)
            {
                alarmPost.SetActive(is_have);
            }
        }

        // Covers a purchase that completes while the menu is open; the activeSelf check stops this
        // from repeating each frame.
        if(null != btnAdDelete && btnAdDelete.gameObject.activeSelf && InappMgr.Instance.IsAdsHave())
        {
            AdMgr.Instance.CloseBanner();
            btnAdDelete.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Spins an entity about Y at 30 degrees per second of frame time. At 60 fps each frame adds
    /// 0.5 degrees, so 359.8 becomes 360.3 and wraps to 0.3. Null entities, such as soldiers not
    /// unlocked, are skipped.
    /// </summary>
    public void Rotate(Entity _entity)
    {
        if (null != _entity)
        {
            Vector3 euler = _entity.getMover.GetRot().eulerAngles;
            euler.y += Time.deltaTime * 30f;
            if (euler.y > 360f)
            {
                euler.y -= 360f;
            }
            _entity.getMover.SetRot(Quaternion.Euler(euler));
        }
    }

    /// <summary>
    /// Handle of the exit prompt; while it refers to a prompt, the back key closes that prompt
    /// instead of opening another.
    /// </summary>
    public UIMsgBox msgbox;

    public void ExitUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (null != msgbox)
            {
                MonoSingletonBase<UIMsgBoxMgr>.Instance.CloseMsgBox(msgbox);
            }
            else
            {
                // OK quits the application and cancel has no callback; the prompt text comes from
                // the string table.
                msgbox = MonoSingletonBase<UIMsgBoxMgr>.Instance.OpenMsgBox(XcSingleton<TableMgr>.Instance.stringTable.GetText(57)
                                                                    , UIMsgBox.eBTN_TYPE.OK_CANCEL_BTN
                                                                    , Application.Quit
                                                                    , null );

                // Range(0, 100) yields 0 to 99, so values below 50 open a popup ad on half of
                // these back presses, and only without the ad-removal purchase.
                if(InappMgr.Instance.IsAdsHave() == false && UnityEngine.Random.Range(0, 100) < 50 )
                {
                    AdMgr.Instance.OpenPopup();
                }
            }
        }
    }
}
