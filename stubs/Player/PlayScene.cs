// Stand-in for the Unity project's Play scene (the battle) and the battle's prefabs (unit models, towers, farms, weapons, effects, items), which are not written as scene files here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;
using static Player.Builder;

namespace Player
{
    public static class PlayScene
    {
        // The field runs along z, as the game's code has it (the user's army behind at -z, MobAi sends the enemy to (0,0,-30)):
        // the player's tower at -TowerZ, the enemy's at +TowerZ. The camera looks down and is dragged along the field.
        public const float TowerZ = 30f, CameraZ = 12f, ViewSize = 20f;
        // string table captions the battle uses (the stage's own texts come from the game)
        const int sVictory = 71, sDefeat = 72, sPause = 73, sContinue = 74, sQuit = 75, sRetry = 76,
            sMeteor = 206, sHeal = 207, sMilitia = 208;

        public static void Register()
        {
            Parts();
            Engine.RegisterScene("Play", Build);
            Prefabs();
        }

        static void Parts()
        {
            Leave<UIPanelEntity>("entity", "m_hud");
            Leave<SpawnObject>("obj");
            Part<UIPanelHpBar>();
            Part<UICoolTime>(c =>
            {
                c.imgCooltime = Obj("imgCooltime", c.transform).AddComponent<Image>();
                Label(c.imgCooltime.transform, "(cooling down)");
            });
            Caption<UIPauseDlg>("btnClose", sContinue); Caption<UIPauseDlg>("btnExit", sQuit); Caption<UIPauseDlg>("btnRestart", sRetry);
            Caption<UIResultDlg>("btnMenu", "Menu"); Caption<UIResultDlg>("btnRestart", sRetry);
        }

        // ---------------------------------------------------------------- the scene
        static void Build()
        {
            Camera main = MainCamera(new Vector3(0f, 40f, -CameraZ), ViewSize);
            AddTo<CameraMgr>(main.gameObject, c => { c.minPos = new Vector3(0f, 0f, -CameraZ); c.maxPos = new Vector3(0f, 0f, CameraZ); });
            Add<EventSystem>("EventSystem", null, e => AddTo<UIDragControl>(e.gameObject));

            // the ground the taps and falling weapons hit
            GameObject ground = Obj("Ground", null, true, false);
            ground.layer = LayerMask.NameToLayer("TERRAIN");
            BoxCollider box = ground.AddComponent<BoxCollider>();
            box.size = new Vector3(80f, 1f, 2f * TowerZ + 40f);
            ground.transform.position = new Vector3(0f, -0.5f, 0f);

            Stage<StageMgr>("StageMgr", eENTITY_TYPE.USER, -1f, s =>
            {
                s.flag = Obj("flag", s.transform, false, false);
                Label(s.flag.transform, "(rally flag)");
            });
            Stage<MonsterStageMgr>("MonsterStageMgr", eENTITY_TYPE.MONSTER, 1f, null);

            // the UI camera the panels and the battle dialog work with
            Camera ui = Obj("UICamera", null, true, false).AddComponent<Camera>();
            ui.gameObject.layer = LayerMask.NameToLayer("UI");
            ui.orthographic = true;
            ui.transform.position = new Vector3(0f, 0f, -100f);

            Add<UIPanelMgr>("UIPanelMgr", null, m =>
            {
                m.uiCamera = ui;
                m.panel_player = EntityPanel("panel_player", m.transform, false).gameObject;
                m.panel_enemy = EntityPanel("panel_enemy", m.transform, false).gameObject;
                m.userTower = EntityPanel("userTower", m.transform, true);
                m.monsterTower = EntityPanel("monsterTower", m.transform, true);
            });
            Add<UIShowPanelMgr>("UIShowPanelMgr", null, m =>
            {
                m.uiCamera = ui;
                m.panel_gold = ShowPanel("panel_gold", m.transform);
                m.panel_exp = ShowPanel("panel_exp", m.transform);
                m.panel_cash = ShowPanel("panel_cash", m.transform);
                m.panel_token = ShowPanel("panel_token", m.transform);
            });

            Add<UIPlayBattleDlg>("UIPlayBattleDlg", null, d =>
            {
                d.uiCamera = ui;
                d.quickDlg = Add<UIQuickSlotDlg>("quickDlg", d.transform, OrderAndSkills);
                Add<UIMakeQuickDlg>("makeDlg", d.transform, m =>
                {
                    var kinds = new[] { (eENTITY_KIND.WORKER, 1), (eENTITY_KIND.SWORD, 2), (eENTITY_KIND.ARCHER, 3), (eENTITY_KIND.SPEAR, 4), (eENTITY_KIND.CATAPULT, 6) };
                    m.slotlist = kinds.Select(k => Add<UIMakeQuickSlot>(k.Item1.ToString().ToLowerInvariant(), m.transform, s =>
                    {
                        s.entityKind = k.Item1;
                        s.btnClick = Button(s.transform, "btnClick", null, XcSingleton<TableMgr>.Instance.entityTable.GetRecord(k.Item2).nameIdx);
                        s.btnCancel = Button(s.transform, "btnCancel", null, MenuScenes.sCancel);
                    })).ToArray();
                });
                d.playInfoDlg = Add<UIPlayInfoDlg>("playInfoDlg", d.transform);
                d.readyDlg = Add<UIReadyDlg>("readyDlg", d.transform, r =>
                {
                    r.img = new[] { "3", "2", "1", "Go!" }.Select((t, i) => { GameObject g = Obj("img" + i, r.transform); Label(g.transform, t); return g; }).ToArray();
                    r.maxTime = new[] { 1f, 1f, 1f, 0.5f };
                });
                d.resultDlg = Add<UIResultDlg>("resultDlg", d.transform, r =>
                {
                    r.star = Add<UIStar>("star", r.transform, s => LocalLabel(s.transform, sVictory, "title"));
                    r.failed = Obj("failed", r.transform);
                    LocalLabel(r.failed.transform, sDefeat, "title");
                    Label(r.transform, "Time", "labelTime");
                    r.textTime = Obj("textTime", r.transform).AddComponent<Text>();
                    LocalLabel(r.transform, MenuScenes.sReward, "labelReward");
                    r.textReward = Obj("textReward", r.transform).AddComponent<Text>();
                });
                d.touchMoveDlg = Add<UITouchMoveDlg>("touchMoveDlg", d.transform);
                UIPauseDlg pause = Add<UIPauseDlg>("pauseDlg", d.transform, p => LocalLabel(p.transform, sPause, "title"), false);
                Button(d.transform, "btnPause", () => { if (null != pause) pause.Open(); }, sPause);
            });
            Add<UIMsgBoxMgr>("UIMsgBoxMgr");
        }

        // A side of the field: sign -1 the player's (toward -z), +1 the enemy's.
        static T Stage<T>(string name, eENTITY_TYPE type, float sign, System.Action<T> set) where T : StageBase
        {
            GameObject go = Obj(name, null, false, false);
            Transform Pos(string n, float x, float z) => At(Obj(n, go.transform, true, false).transform, x, 0f, sign * z, sign < 0f ? 0f : 180f);
            T stage = AddTo<T>(go, s =>
            {
                s.entityType = type;
                s.towerPos = Pos("towerPos", 0f, TowerZ);
                s.farmPos = new[] { Pos("farmPos0", -9f, 24f), Pos("farmPos1", 9f, 24f), Pos("farmPos2", -9f, 19f) };
                s.spawnPos = Pos("spawnPos", 0f, TowerZ - 3f);
                s.soldierPos = Pos("soldierPos", 0f, TowerZ - 12f);
                s.supportSpawnPos = Pos("supportSpawnPos", 4f, TowerZ - 4f);
                foreach (Transform at in new[] { s.spawnPos, s.supportSpawnPos })
                    AddTo<SpawnObject>(at.gameObject, o => { o.m_spawnData = new SpawnData { spawnType = eSPAWN_OBJ_TYPE.NONE }; o.ResetData(); });
                // the tower's shooting places, opened by the workers sheltering in it
                s.towerAttack = new[] { -1.5f, 0f, 1.5f }.Select((x, i) =>
                {
                    TowerAttack a = AddTo<TowerAttack>(Pos("towerAttack" + i, x, TowerZ).gameObject, t => t.attackType = type);
                    a.attack = At(Obj("attack", a.transform, true, false).transform, x, 5f, sign * TowerZ);
                    return a;
                }).ToArray();
                set?.Invoke(s);
            });
            go.SetActive(true);
            return stage;
        }

        static void OrderAndSkills(UIQuickSlotDlg q)
        {
            (Button, GameObject) Order(string name, string caption, string on)
            {
                Button b = Button(q.transform, "btn" + name, null, caption);
                GameObject img = Obj("img" + name, b.transform);
                Label(img.transform, on);
                return (b, img);
            }
            (q.btnAttack, q.imgAttack) = Order("Attack", "Attack", "(on)");
            (q.btnDefence, q.imgDefence) = Order("Defence", "Defend", "(on)");
            (q.btnFlag, q.imgFlag) = Order("Flag", "Flag", "(tap the ground)");
            (q.btnHome, q.imgHome) = Order("Home", "Home", "(workers inside)");

            UIQuickSlot Skill(string name, eSTAT_KIND kind, int caption) => Add<UIQuickSlot>(name, q.transform, s =>
            {
                s.kind = kind;
                s.btnClick = Button(s.transform, "btnClick", null, caption);
                s.activeImg = Obj("activeImg", s.transform);
                Label(s.activeImg.transform, "(tap the ground)");
            });
            q.quickSlotList = new[] { Skill("meteor", eSTAT_KIND.meteo_skill, sMeteor), Skill("heal", eSTAT_KIND.heal_skill, sHeal), Skill("militia", eSTAT_KIND.spawn_milittia, sMilitia) };
        }

        // An entity's panel (HP bar, level, the damage/heal/gold texts shown over it); the unit panels are templates the game copies.
        static UIPanelEntity EntityPanel(string name, Transform parent, bool active)
        {
            return Add<UIPanelEntity>(name, parent, p =>
            {
                p.attach = Obj("attach", p.transform);
                p.hpBar = Add<UIPanelHpBar>("hpBar", p.attach.transform);
                p.textLevel = Obj("textLevel", p.attach.transform).AddComponent<Text>();
                p.imgLevel = Obj("imgLevel", p.attach.transform).AddComponent<Image>();
                p.damageText = Add<UIPanelTextGroup>("damageText", p.transform, g =>
                    g.textList = Many<UIPanelText>(g.transform, "text", 3, (t, i) => { t.text = t.gameObject.AddComponent<Text>(); t.ani = t.gameObject.AddComponent<Animation>(); }), false).gameObject;
            }, active);
        }

        static GameObject ShowPanel(string name, Transform parent)
        {
            return Add<UIPanelShow>(name, parent, p => p.tweenPos = AddTo<uTweenPosition>(p.gameObject, t => t.duration = 0.5f), false).gameObject;
        }

        // The battle's state for `show` (the scene has no counter of the battle's gold): time, gold, the camera along the field.
        public static string Status()
        {
            if (null == StageMgr.Instance || null == MonsterStageMgr.Instance) return null;
            int time = (int)GameBaseMgr.Instance.playTime;
            return string.Format("[battle {0} time {1}:{2:00} gold {3}, camera at z {4:0.#}]", GameBaseMgr.Instance.getLogic.getCurStateType, time / 60, time % 60,
                StageMgr.Instance.getGold, null != Camera.main ? Camera.main.transform.position.z : 0f);
        }

        // `drag X1 Z1 X2 Z2`: a finger drawn over the ground from one point to the other (the camera follows the drag).
        public static string Drag(string args)
        {
            float[] v = (args ?? "").Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
                .Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            if (v.Length != 4 || v.Any(float.IsNaN)) return "usage: drag X1 Z1 X2 Z2";
            Camera cam = Camera.main;
            if (null == cam) return "no main camera in this scene";
            Engine.Drag(cam.WorldToScreenPoint(new Vector3(v[0], 0f, v[1])), cam.WorldToScreenPoint(new Vector3(v[2], 0f, v[3])));
            Engine.Run(0.5f);
            return "dragged";
        }

        // ---------------------------------------------------------------- prefabs
        // What the battle and the menu load: every entity path of the table (unit models, the farm), the towers by level,
        // the item models, the weapons of the actions and the effects the actions and the code play.
        static void Prefabs()
        {
            TableMgr t = XcSingleton<TableMgr>.Instance;
            t.CheckLoad();
            foreach (EntityRecord r in t.entityTable.getRecordList.Values)
            {
                if (r.entityKind == eENTITY_KIND.FARM) Engine.RegisterPrefab(r.path, FarmModel);
                else if (r.entityKind != eENTITY_KIND.TOWER) { EntityRecord rec = r; Engine.RegisterPrefab(r.path, () => UnitModel(rec)); }
            }
            for (int i = 1; i <= 20; ++i) { int lv = i; Engine.RegisterPrefab("Tower/Tower_" + i, () => TowerModel("Tower_" + lv, "USER")); }
            for (int i = 1; i <= 6; ++i) { int lv = i; Engine.RegisterPrefab("MobTower/MobTower_" + i, () => TowerModel("MobTower_" + lv, "MONSTER")); }
            foreach (string path in t.itemTable.getRecordList.Values.Select(r => r.path).Where(p => !string.IsNullOrEmpty(p)).Distinct())
            {
                string p = path;
                Engine.RegisterPrefab(p, () => Model(p.Substring(p.LastIndexOf('/') + 1)));
            }

            var actions = t.skillTable.getRecordList.Values.Select(s => s.getActionRecord).Where(a => null != a).ToList();
            var weapons = new HashSet<string>(actions.Select(a => a.weaponPath).Where(p => !string.IsNullOrEmpty(p))) { "Weapon/arrow", "Weapon/stone", "Weapon/meteor", "Weapon/heal" };
            foreach (string path in weapons) { string p = path; Engine.RegisterPrefab(p, () => WeaponModel(p)); }
            var effects = new HashSet<string>(actions.SelectMany(a => a.actionEffectList).Where(e => e.effectType == eACTION_EFFECT_TYPE.effect).Select(e => e.path))
                { "fx/hit", "fx/heal", "fx/Fire_MeteorExplosion", "Fx/fire_torch_mob", "fx/levelup", "fx/GlowGold" };
            foreach (string path in effects) { string p = path; Engine.RegisterPrefab(p, () => EffectModel(p)); }
        }

        static GameObject World(string name, Transform parent = null) => Obj(name, parent, true, false);

        static void Dummy(Transform parent, string name, float x, float y, float z) => At(World(name, parent).transform, 0f, 0f, 0f).localPosition = new Vector3(x, y, z);

        // A unit's model: the legacy Animation the entity plays its clips on, the CharacterController it moves and is hit by
        // (on the root, which the game puts on the USER/MONSTER layer), and the dummies the game looks for by name.
        static GameObject UnitModel(EntityRecord record)
        {
            GameObject go = World(record.path.Substring(record.path.LastIndexOf('/') + 1));
            go.AddComponent<Animation>();
            CharacterController cc = go.AddComponent<CharacterController>();
            cc.radius = record.entityKind == eENTITY_KIND.CATAPULT ? 0.8f : 0.4f;
            cc.height = 2f;
            World("body", go.transform).AddComponent<SkinnedMeshRenderer>();
            Dummy(go.transform, "shadow", 0f, 0.01f, 0f);
            Dummy(go.transform, "hud", 0f, 2.4f, 0f);
            Dummy(go.transform, "middle_arround", 0f, 1f, 0.3f);
            Dummy(go.transform, "npc", 0f, 1.5f, 0.5f);
            Dummy(go.transform, "weapon", 0.4f, 1.1f, 0.3f);
            Dummy(go.transform, "shield", -0.4f, 1.1f, 0.3f);
            if (record.entityKind == eENTITY_KIND.WORKER) Dummy(go.transform, "Bone_bag", 0f, 1.2f, -0.3f);
            return go;
        }

        // A tower: Tower on the root with the sphere collider its model measures and weapons hit; built z-up as its model is
        // (the game turns it up by 90 degrees about x), so its hud sits on local z.
        static GameObject TowerModel(string name, string layer)
        {
            GameObject go = Obj(name, null, false, false);
            go.layer = LayerMask.NameToLayer(layer);
            AddTo<Tower>(go);
            go.AddComponent<SphereCollider>().radius = 2f;
            World("body", go.transform).AddComponent<MeshRenderer>();
            Dummy(go.transform, "hud", 0f, 0f, 7f);
            go.SetActive(true);
            return go;
        }

        static GameObject FarmModel()
        {
            GameObject go = Obj("food", null, false, false);
            AddTo<Farm>(go);
            World("body", go.transform).AddComponent<MeshRenderer>();
            Dummy(go.transform, "hud", 0f, 1.5f, 0f);
            go.SetActive(true);
            return go;
        }

        static GameObject Model(string name)
        {
            GameObject go = World(name);
            go.AddComponent<MeshRenderer>();
            return go;
        }

        // Weapons: an arrow-like shot flies its curve to the target (the meteor falls from above onto the tapped spot), the heal
        // stays where it was cast, a bomb goes with its owner; each has the trigger collider Weapon hands to its WeaponTrigger.
        static GameObject WeaponModel(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            GameObject go = Obj(name, null, false, false);
            SphereCollider col = go.AddComponent<SphereCollider>();
            col.isTrigger = true;
            switch (name)
            {
                case "meteor":
                    AddTo<WeaponArrow>(go, w => { w.speed = 15f; w.lifeTime = 1.5f; w.cameraShake_spawn = 0.3f; });
                    col.radius = 3f;
                    break;
                case "heal":
                    AddTo<Weapon>(go, w => w.lifeTime = 0.5f);
                    col.radius = 4f;
                    break;
                case "bomb":
                    AddTo<WeaponBomb>(go, w => w.lifeTime = 3f);
                    col.radius = 2f;
                    break;
                case "stone":
                    AddTo<WeaponArrow>(go, w => { w.speed = 12f; w.lifeTime = 3f; });
                    col.radius = 1.5f;
                    break;
                default:
                    AddTo<WeaponArrow>(go, w => { w.speed = 25f; w.lifeTime = 2f; });
                    col.radius = 1.2f;
                    break;
            }
            go.SetActive(true);
            return go;
        }

        static GameObject EffectModel(string path)
        {
            GameObject go = Obj(path.Substring(path.LastIndexOf('/') + 1), null, false, false);
            AddTo<Effect>(go, e => e.lifeTime = 1f);
            go.SetActive(true);
            return go;
        }
    }
}
