/*
 * Builds the game's three scenes from the real classes, as Unity's scene files would: every
 * object, prefab and field the scripts read. Art is blank placeholder sprites and clips.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Register maps each scene name to a builder, and each builder creates objects through Obj and
/// Add, attaches the game's components and fills the fields they read. Two static fields pass state
/// between helpers. Canvas sets anchor, which Panel uses for both slide ends, so Canvas must run
/// before any Panel of the same scene. SinglePlayer stores tutorialHand, which SinglePlayerUI then
/// moves into the tutorial panel. Ragdoll builds the jointed body that Archer, Runner, Caster and
/// Duelist extend with bows, shields and clips, and objects passed to Pool become inactive
/// templates under a SpawnPool.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Only the builder delegates are stored; nothing is created until a scene with that name
        // is loaded.
        Host.Scenes["MainMenu"] = MainMenu;
        Host.Scenes["SinglePlayer"] = SinglePlayer;
        Host.Scenes["TwoPlayer"] = TwoPlayer;
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // x and y are set as localPosition after parenting, so they are offsets from the parent,
        // or world coordinates when parent is null.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The active flag is set last, so an object built with active false is already inactive
        // before Add attaches any component to it.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component
    {
        return Obj(name, parent, x, y, active).AddComponent<T>();
    }

    static Sprite[] Blanks(string name, int count, float width = 1, float height = 1)
    {
        var sprites = new Sprite[count];
        // Sprites are named prefix plus index: Blanks("bow", 5) gives bow0 to bow4.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i, width, height);
        return sprites;
    }

    static SpriteRenderer Look(GameObject go, float width = 1, float height = 1)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(go.name, width, height);
        return r;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type, float radius = 0, float width = 0, float height = 0)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.bodyType = type;
        // Each collider is added only for a positive size. Body(go, type) alone gives a bare body,
        // and a radius and a width together give both colliders.
        if (radius > 0) go.AddComponent<CircleCollider2D>().radius = radius;
        if (width > 0) go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return rb;
    }

    /// <summary>
    /// Static, so the values outlive a scene build. Each Canvas call replaces anchor, and
    /// tutorialHand is set in SinglePlayer for SinglePlayerUI to read.
    /// </summary>
    static Transform anchor, tutorialHand;

    /// <summary>A panel that slides in and out; both ends sit at the canvas centre.</summary>
    static GameObject Panel(string name, Transform canvas, bool active = false)
    {
        var go = Obj(name, canvas, 0, 0, active);
        var move = go.AddComponent<UIObjectMove>();
        // Source and destination are the same anchor at the canvas origin, and the panel itself
        // sits there too.
        move.posDes = move.posSource = anchor;
        move.timeFadeIn = move.timeFadeOut = 0.3f;
        return go;
    }

    static Transform Canvas()
    {
        var canvas = Obj("Canvas").transform;
        // The anchor is the canvas's first child; Program.Show skips it by name when listing
        // panels.
        anchor = Obj("PanelAnchor", canvas).transform;
        return canvas;
    }

    static void Camera()
    {
        var cam = Obj("Main Camera", null, 0, 0);
        // The MainCamera tag is what lets UnityEngine.Camera.main find this object, which
        // SinglePlayer relies on right after calling Camera.
        cam.tag = "MainCamera";
        // A z of -10 puts the camera in front of the objects built here, which all sit at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<UnityEngine.Camera>();
    }

    static SpawnPool Pool(string name, params GameObject[] prefabs)
    {
        var pool = Add<SpawnPool>(name);
        pool.poolName = name;
        foreach (GameObject p in prefabs)
        {
            // Each prefab is deactivated and moved under its pool, keeping its local position, so
            // the template itself is not active in the scene.
            p.SetActive(false);
            p.transform.SetParent(pool.transform, false);
            pool.prefabs.Add(p.transform);
        }
        return pool;
    }

    static Animator Clips(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        animator.clips.AddRange(clips);
        return animator;
    }

    static GameObject Effect(string name, Transform parent, float time = 0)
    {
        var go = Obj(name, parent, 0, 0, false);
        // A positive time adds TimeToLive; with the default 0 the effect gets none.
        if (time > 0) go.AddComponent<TimeToLive>().time = time;
        return go;
    }

    static Skin[] Skins()
    {
        var skins = new Skin[6];
        // Six skins of 16 sprites each, named skin0-0 to skin5-15.
        for (int i = 0; i < skins.Length; i++) skins[i] = new Skin { arrSprite = Blanks("skin" + i + "-", 16) };
        return skins;
    }

    /// <summary>
    /// A ragdoll character: the parts, bodies, hinges, hit colliders (layer 8), health bar and
    /// effects that CharacterBase names. faceLeft mirrors it for the enemies and player 2.
    /// </summary>
    static T Ragdoll<T>(string name, Transform parent, float x, float y, bool faceLeft, bool runner = false) where T : CharacterBase
    {
        GameObject root = Obj(name, parent, x, y);
        T ch = root.AddComponent<T>();
        ch.rig = Body(root, RigidbodyType2D.Kinematic);
        // s mirrors only x offsets: with faceLeft a part at px 0.1 lands at -0.1, while y stays as
        // given.
        float s = faceLeft ? -1 : 1;
        GameObject Part(string part, float px, float py, out Rigidbody2D rb, TYPE_COLLISION hit = TYPE_COLLISION.NULL, float r = 0, float w = 0, float h = 0)
        {
            GameObject go = Obj(part, root.transform, px * s, py);
            Look(go, 0.3f, 0.3f);
            // Every part gets a kinematic body, but a collider only when r or w is given, so arms
            // and lower legs have none.
            rb = Body(go, RigidbodyType2D.Kinematic, r, w, h);
            // Only the head, body, hands and upper legs carry a hit type, so only they go on the
            // body layer and report hits back to ch.
            if (hit != TYPE_COLLISION.NULL)
            {
                go.layer = GameConfig.LayerBody;
                if (runner) { var c = go.AddComponent<CharRunCollision>(); c.character = ch; c.type = hit; }
                else { var c = go.AddComponent<CharacterCollider>(); c.character = ch; c.type = hit; }
            }
            return go;
        }
        GameObject Bit(string part, float px, float py)
        {
            GameObject go = Obj(part, root.transform, px * s, py);
            Look(go, 0.1f, 0.1f);
            return go;
        }
        HingeJoint2D Hinge(GameObject go, Rigidbody2D to, float ax, float ay)
        {
            var hinge = go.AddComponent<HingeJoint2D>();
            hinge.connectedBody = to;
            hinge.anchor = new Vector2(ax, ay);
            return hinge;
        }
        ch.head = Part("head", 0, 0.9f, out ch.rigHead, TYPE_COLLISION.HEAD, r: 0.3f);
        ch.body = Part("body", 0, 0.25f, out ch.rigBody, TYPE_COLLISION.BODY, w: 0.5f, h: 0.9f);
        ch.leftArm = Part("leftArm", 0.1f, 0.55f, out ch.rigLeftArm);
        ch.rightArm = Part("rightArm", -0.05f, 0.55f, out ch.rigRightArm);
        ch.leftHand = Part("leftHand", 0.15f, 0.05f, out ch.rigLeftHand, TYPE_COLLISION.LEFT_HAND, r: 0.15f);
        ch.rightHand = Part("rightHand", -0.1f, 0.05f, out ch.rigRightHand, TYPE_COLLISION.RIGHT_HAND, r: 0.15f);
        ch.leftLeg = Part("leftLeg", 0.1f, -0.45f, out ch.rigLeftLeg, TYPE_COLLISION.LEFT_LEG, w: 0.2f, h: 0.5f);
        ch.rightLeg = Part("rightLeg", -0.1f, -0.45f, out ch.rigRightLeg, TYPE_COLLISION.RIGHT_LEG, w: 0.2f, h: 0.5f);
        ch.leftLegBot = Part("leftLegBot", 0.1f, -0.8f, out ch.rigLeftLegBot);
        ch.rightLegBot = Part("rightLegBot", -0.1f, -0.8f, out ch.rigRightLegBot);
        ch.leftHand1 = Bit("leftHand1", 0.15f, -0.05f);
        ch.leftFinger = Bit("leftFinger", 0.15f, -0.1f);
        ch.rightHand1 = Bit("rightHand1", -0.1f, -0.05f);
        ch.rightFinger = Bit("rightFinger", -0.1f, -0.1f);
        ch.leftFoot = Bit("leftFoot", 0.15f, -1.0f);
        ch.rightFoot = Bit("rightFoot", -0.05f, -1.0f);
        // The head pivots 0.3 below its centre, at y 0.6 of the root. That is inside the top of
        // the body box, which spans y -0.2 to 0.7.
        ch.hingeHead = Hinge(ch.head, ch.rig, 0, -0.3f);
        ch.hingeLeftArm = Hinge(ch.leftArm, ch.rig, 0, 0);
        ch.hingeRightArm = Hinge(ch.rightArm, ch.rig, 0, 0);
        // Hands hang from the arm bodies and lower legs from the upper legs; head, arms and upper
        // legs hang from the root rig.
        ch.hingeLeftHand = Hinge(ch.leftHand, ch.rigLeftArm, 0, 0.2f);
        ch.hingeRightHand = Hinge(ch.rightHand, ch.rigRightArm, 0, 0.2f);
        ch.hingeLeftLeg = Hinge(ch.leftLeg, ch.rig, 0, 0.25f);
        ch.hingeRightLeg = Hinge(ch.rightLeg, ch.rig, 0, 0.25f);
        ch.hingeLeftLegBot = Hinge(ch.leftLegBot, ch.rigLeftLeg, 0, 0.2f);
        ch.hingeRightLegBot = Hinge(ch.rightLegBot, ch.rigRightLeg, 0, 0.2f);
        ch.health = Add<HealthBar>("health", root.transform, 0, 1.5f);
        // The bar's fill is the percent child, whose sprite renderer becomes spriteHp.
        ch.health.percentHealth = Obj("percent", ch.health.transform).transform;
        ch.health.spriteHp = Look(ch.health.percentHealth.gameObject);
        ch.effectFire = Effect("effectFire", root.transform);
        ch.effectExplosion = Effect("effectExplosion", root.transform);
        ch.effectPosion = Effect("effectPosion", root.transform);
        ch.arraySpriteChar = Blanks("frozen", 11);
        ch.arraySpriteCharDefault = Blanks("default", 11);
        return ch;
    }

    static Item Item(ItemType type, Transform parent, int hits, float width, float height, float offsetX = 0, float offsetY = 0)
    {
        // The object takes the enum value's name, such as Shield.
        var item = Add<Item>(type.ToString(), parent);
        item.type = type;
        item.numberAttack = hits;
        item.spriteRender = Look(item.gameObject, width, height);
        item.rig = Body(item.gameObject, RigidbodyType2D.Static, width: width, height: height);
        // Every caller passes a positive width, so Body has added the BoxCollider2D that this
        // offset moves off the object's centre.
        item.GetComponent<BoxCollider2D>().offset = new Vector2(offsetX, offsetY);
        return item;
    }

    /// <summary>Head armor: a helmet wider than the head, sitting over its top.</summary>
    static GameObject Armor(ItemType type, int hits) { return Item(type, null, hits, 0.8f, 0.5f, 0, 0.3f).gameObject; }

    /// <summary>The arrow prefab: its mass and gravity scale let an archer's aimed shot
    /// (x times 1.31 over the ballistic solution) come down on the player.</summary>
    static T Arrow<T>(string name) where T : ArrowControl
    {
        var arrow = Add<T>(name);
        arrow.tag = GameConfig.TEXT_TAG_ARROW;
        arrow.gameObject.layer = GameConfig.LayerArrow;
        arrow.spriteRender = Look(arrow.gameObject, 1, 0.1f);
        // The arrow body keeps its default body type, unlike every other body here, which is set
        // explicitly.
        arrow.rig = arrow.gameObject.AddComponent<Rigidbody2D>();
        arrow.rig.gravityScale = 1.31f;
        var tip = arrow.gameObject.AddComponent<CircleCollider2D>();
        tip.radius = 0.12f;
        // The tip circle sits 0.45 ahead of the centre, near the front end of the one-unit-wide
        // sprite.
        tip.offset = new Vector2(0.45f, 0);
        arrow.trail = Add<TrailRenderer>("trail", arrow.transform);
        arrow.particleBlood = Effect("blood", arrow.transform);
        arrow.particlePosion = Effect("poison", arrow.transform);
        arrow.effectFire = Effect("fire", arrow.transform);
        arrow.effectFreeze = Effect("freeze", arrow.transform);
        return arrow;
    }

    static GameObject Land(float speed)
    {
        var land = Add<LandControl>("Land");
        land.speed = speed;
        land.spriteRender = Look(land.gameObject, 1.5f, 0.3f);
        return land.gameObject;
    }

    static AnimationClip Clip(string name, float length = 1, bool loop = false) { return new AnimationClip(name, length, loop); }

    // ---------------------------------------------------------------- MainMenu

    static void MainMenu()
    {
        Camera();
        var sound = Add<SoundManager>("SoundManager");
        var types = (SoundType[])Enum.GetValues(typeof(SoundType));
        sound.mClips = new Sound[types.Length];
        // One Sound per SoundType value, in enum order, each clip named after its value, so
        // mClips[i] matches the i-th declared value.
        for (int i = 0; i < types.Length; i++) sound.mClips[i] = new Sound { type = types[i], clip = new AudioClip(types[i].ToString()) };
        sound.mMusicSource = Add<AudioSource>("Music", sound.transform);
        sound.mSfxSource = Add<AudioSource>("Sfx", sound.transform);
        Obj("UnityAdsManager").AddComponent<UnityAdsManager>();

        Transform canvas = Canvas();
        var menu = canvas.gameObject.AddComponent<MainMenuManager>();
        // Both menu scripts sit on the canvas object itself, next to the quest and setting panels
        // built under it.
        canvas.gameObject.AddComponent<MainMenuControl>();
        menu.panelQuest = Quest(canvas);
        var setting = Panel("PanelSetting", canvas).AddComponent<PanelSetting>();
        // BtnBack is a child of the canvas, not of the setting panel, and starts hidden.
        setting.btnBack = Obj("BtnBack", canvas, 0, 0, false);
        setting.btnSound = Add<Image>("BtnSound", setting.transform);
        setting.btnMusic = Add<Image>("BtnMusic", setting.transform);
        setting.arrSpriteBtnSound = Blanks("sound", 2);
        setting.arrSpriteBtnMusic = Blanks("music", 2);
    }

    static PanelQuestControl Quest(Transform canvas)
    {
        // Starts inactive; MainMenu and SinglePlayerUI each build their own copy.
        var quest = Add<PanelQuestControl>("PanelQuest", canvas, 0, 0, false);
        quest.txtDescription = Label("txtDescription", quest.transform);
        return quest;
    }

    // ---------------------------------------------------------------- SinglePlayer

    static void SinglePlayer()
    {
        var bg = Add<BackGround>("BackGround");
        // 17.78 by 10 is a 16:9 frame, and land is a strip of the same width placed 4.5 below the
        // centre.
        bg.background = Look(Obj("background", bg.transform), 17.78f, 10f);
        bg.tree = Look(Obj("tree", bg.transform, 3, -1));
        bg.land = Look(Obj("land", bg.transform, 0, -4.5f), 17.78f, 1);
        bg.arrSpriteBG = Blanks("bg", 2, 17.78f, 10f);
        bg.arrSpriteTree = Blanks("tree", 2);
        bg.arrSpriteLand = Blanks("land", 2, 17.78f, 1);
        // Camera must come before Camera.main is read on the next line, since main is found by the
        // tag that Camera sets.
        Camera();
        UnityEngine.Camera.main.gameObject.AddComponent<ResizeCamera>().bgResize = bg.background;

        var gm = Add<GameManager>("GameManager");
        gm.gameMode = GameMode.OnePlayer;
        gm.arrSkin = Skins();
        gm.arrSpriteArrow = Blanks("arrow", 6);
        gm.arrIconArrow = Blanks("icon", 6);
        gm.arrSpriteBow = Blanks("bow", 5);
        float[][] magic = { new[] { 4f, 2.5f }, new[] { 6.5f, 1f }, new[] { 2.5f, 3.2f }, new[] { 7.5f, 3f } };
        // Four MagicPosition children in this order, the first at (4, 2.5) from the manager at the
        // origin.
        foreach (float[] p in magic) gm.arrayPositionMagic.Add(Obj("MagicPosition", gm.transform, p[0], p[1]));

        // The player faces right at (-6, -2.5); enemies built later with enemy true are mirrored.
        Character player = Archer("Player", gm.transform, -6, -2.5f, false);
        // A narrow board from the legs to the top of the head, just in front of the body: the
        // bow holds and looses the player's own arrows further right, so they never touch it.
        player.shield = Item(ItemType.Shield, player.transform, 3, 0.2f, 1.7f, 0.4f, 0.35f);
        gm.player = player;

        SpearMan spear = Ragdoll<SpearMan>("SpearMan", gm.transform, -3.5f, -4f, false);
        // posInitArrow sits 0.3 in x from the right-hand bit, as a child of it.
        spear.posInitArrow = Obj("posInitArrow", spear.rightHand1.transform, 0.3f, 0).transform;
        gm.spear = spear;

        // The hand starts hidden at (-4.6, -1.9), the same point as the clip's first key.
        var hand = Add<Tutorial>("TutorialHand", null, -4.6f, -1.9f, false);
        var clip = Clip("tutorial", 2.5f, true);
        // In the 2.5-second loop the keys go from (-4.6, -1.9) at 0.2 s to (-6.4, -2.6) at 1.2 s,
        // near the player at (-6, -2.5). Down fires at 0.1 s, before the first key, and Up at 1.5
        // s, after the second.
        clip.keys.Add((0.2f, new Vector3(-4.6f, -1.9f)));
        clip.keys.Add((1.2f, new Vector3(-6.4f, -2.6f)));
        clip.events.Add((0.1f, "Down"));
        clip.events.Add((1.5f, "Up"));
        Clips(hand.gameObject, clip).defaultClip = clip.name;
        gm.tutorial = hand;
        // Kept so SinglePlayerUI, built later, can move the hand into PanelTutorial.
        tutorialHand = hand.transform;

        var bezier = Add<Bezier>("Bezier");
        // Three control points arch from (-8, 4) up to (0, 6) and down to (8, 4).
        bezier.controlPoints = new[] { Obj("p0", bezier.transform, -8, 4).transform, Obj("p1", bezier.transform, 0, 6).transform, Obj("p2", bezier.transform, 8, 4).transform };
        // The Cloud object is both the prefab field and a live child placed at p0.
        bezier.prefabs = Obj("Cloud", bezier.transform, -8, 4);
        Look(bezier.prefabs);

        // One pool under GameConfig.TextPool holds the gameplay templates: arrow, land, mirrored
        // enemy archer, runner, caster, apple, six helmets, a loose shield, the magic ball and its
        // explosion. Helmets 1 to 3 take 2 hits and 4 to 6 take 3, matching the shop's texts.
        Pool(GameConfig.TextPool, Arrow<ArrowControl>("Arrow").gameObject, Land(2), Archer("Archers", null, 0, 0, true).gameObject,
            Runner(), Caster(), Item(ItemType.Apple, null, 1, 0.4f, 0.4f).gameObject,
            Armor(ItemType.ArmorHead1, 2), Armor(ItemType.ArmorHead2, 2),
            Armor(ItemType.ArmorHead3, 2), Armor(ItemType.ArmorHead4, 3),
            Armor(ItemType.ArmorHead5, 3), Armor(ItemType.ArmorHead6, 3),
            Item(ItemType.Shield, null, 3, 0.3f, 1.2f).gameObject, MagicBall(), Effect("ExplosionMagicBall", null, 1));
        var text = Add<TextDamage>("TextCoin");
        text.textMesh = text.gameObject.AddComponent<TextMesh>();
        text.gameObject.AddComponent<MeshRenderer>();
        // The floating TextCoin text and the recovery effect go in a second pool, under
        // GameConfig.TextPoolText.
        Pool(GameConfig.TextPoolText, text.gameObject, Effect("PlayerRecover", null, 1));
        // The UI is built last because it reads tutorialHand, set above.
        SinglePlayerUI();
    }

    static Character Archer(string name, Transform parent, float x, float y, bool enemy)
    {
        Character ch = Ragdoll<Character>(name, parent, x, y, enemy);
        float s = enemy ? -1 : 1;
        ch.rightArmyNeo = Obj("rightArmyNeo", ch.transform, 0.1f * s, 0.55f);
        ch.rightHandNeo = Obj("rightHandNeo", ch.transform, -0.1f * s, 0.3f);
        ch.positionArmor = Obj("positionArmor", ch.transform, 0, 1.15f);
        ch.effectRecovery = Effect("effectRecovery", ch.transform, 1);
        // The bow's resting height is -0.6 for the player and 0.6 for a mirrored enemy, and the
        // bow is placed at that local y in the left arm.
        ch.bowPosOrg = new Vector3(0, enemy ? 0.6f : -0.6f, 0);
        var bow = Add<BowControl>("Bow", ch.leftArm.transform, 0, ch.bowPosOrg.y);
        Look(bow.gameObject, 0.3f, 1.2f);
        // Single-player bows get a kinematic body, while Duelist gives its bow a static one.
        bow.rig = Body(bow.gameObject, RigidbodyType2D.Kinematic);
        bow.bowStringLinerenderer = bow.gameObject.AddComponent<LineRenderer>();
        bow.character = ch;
        ch.bowControl = bow;
        return ch;
    }

    static GameObject Runner()
    {
        // runner true gives the hit parts CharRunCollision instead of CharacterCollider.
        CharRun run = Ragdoll<CharRun>("Tanker", null, 0, 0, true, true);
        run.speed = 2;
        run.animator = Clips(run.gameObject, Clip(GameConfig.TextAnimRun, 1, true), Clip(GameConfig.TextAnimWalk, 1, true),
            Clip(GameConfig.TextAnimAttack), Clip(GameConfig.TextAnimFreeze));
        return run.gameObject;
    }

    static GameObject Caster()
    {
        MagicControl caster = Ragdoll<MagicControl>("Magic", null, 0, 0, true);
        // A circle of radius 2.5 on the root itself, on top of the ragdoll's own part colliders.
        caster.gameObject.AddComponent<CircleCollider2D>().radius = 2.5f;
        caster.timeDelayMin = 2;
        caster.timeDelayMax = 4;
        caster.finger = Obj("finger", caster.transform, -0.2f, 0.1f);
        caster.magicWand = Obj("magicWand", caster.finger.transform, 0, 0.3f);
        Look(caster.magicWand, 0.1f, 0.6f);
        Body(caster.magicWand, RigidbodyType2D.Kinematic);
        // A one-hit shield 0.6 left of the caster, the side it faces, 2.2 tall.
        caster.shield = Item(ItemType.Shield, caster.transform, 1, 0.3f, 2.2f, -0.6f);
        var attack = Clip(GameConfig.TextAttack, 1);
        // ShootMagicBall fires halfway through the one-second attack clip.
        attack.events.Add((0.5f, "ShootMagicBall"));
        caster.animator = Clips(caster.gameObject, attack, Clip(GameConfig.TextAnimIdle, 1, true), Clip(GameConfig.TextAnimFreeze));
        return caster.gameObject;
    }

    static GameObject MagicBall()
    {
        var ball = Add<MagicBall>("MagicBall");
        Look(ball.gameObject, 0.5f, 0.5f);
        Body(ball.gameObject, RigidbodyType2D.Kinematic, 0.25f);
        ball.particleExplosion = Effect("explosion", ball.transform, 1);
        return ball.gameObject;
    }

    static void SinglePlayerUI()
    {
        Transform canvas = Canvas();
        var ui = canvas.gameObject.AddComponent<UIManager>();
        ui.panelMainMenu = Obj("PanelMainMenu", canvas);
        ui.panelTutorial = Obj("PanelTutorial", canvas, 0, 0, false);
        // The hand keeps its world position but now shows and hides with PanelTutorial.
        tutorialHand.SetParent(ui.panelTutorial.transform);
        ui.panelQuest = Quest(canvas);
        ui.rateUs = Add<RateUsManager>("PanelRate", canvas, 0, 0, false);

        var inGame = Add<PanelInGame>("PanelInGame", canvas, 0, 0, false);
        inGame.txtCoin = Label("txtCoin", inGame.transform);
        inGame.txtScore = Label("txtScore", inGame.transform);
        inGame.arrArrowButton = new ArrowSelect[3];
        for (int i = 0; i < 3; i++)
        {
            var select = Add<ArrowSelect>("ArrowSelect" + i, inGame.transform);
            // Only the first button's highlight starts active.
            select.imgSelect = Obj("select", select.transform, 0, 0, i == 0);
            select.imgIcon = Add<Image>("icon", select.transform);
            select.txtCount = Label("txtCount", select.transform);
            inGame.arrArrowButton[i] = select;
        }
        ui.panelInGame = inGame;

        var result = Panel("PanelResult", canvas).AddComponent<PanelResult>();
        result.btnAds = Obj("BtnAds", result.transform);
        result.txtScore = Label("txtScore", result.transform);
        result.txtBestScore = Label("txtBestScore", result.transform);
        result.txtCoin = Label("txtCoin", result.transform);
        result.newScore = Obj("NewScore", result.transform);
        ui.panelResult = result;
        ui.panelPause = Panel("PanelPause", canvas).AddComponent<PanelPause>();
        ui.riviePanel = Panel("RivivePanel", canvas).AddComponent<RivivePanel>();
        ui.panelGetShield = Panel("PanelGetShield", canvas).AddComponent<PanelGetShield>();
        ui.panelShop = Shop(canvas);
    }

    /// <summary>A shop element; the parts that skins, bows and armor share (their art, images,
    /// coin and texts) are set by name, as the scene file does.</summary>
    static T Element<T>(string name, Transform parent) where T : MonoBehaviour
    {
        // Every element gets a Button. Types without a public arrSpriteBG field stop there, and
        // types that have it are assumed to have all six other fields set below.
        var e = Add<T>(name, parent);
        e.gameObject.AddComponent<Button>();
        void Set(string field, object value) { typeof(T).GetField(field).SetValue(e, value); }
        if (typeof(T).GetField("arrSpriteBG") == null) return e;
        Set("arrSpriteBG", Blanks(name + "BG", 6));
        Set("arrSpriteButton", Blanks(name + "Button", 3));
        Set("imgBG", Add<Image>("bg", e.transform));
        Set("imgButton", Add<Image>("button", e.transform));
        Set("coin", Obj("coin", e.transform));
        Set("txtPrice", Label("txtPrice", e.transform));
        Set("txtBtnName", Label("txtBtnName", e.transform));
        return e;
    }

    static ShopControl Shop(Transform canvas)
    {
        var shop = Panel("PanelShop", canvas).AddComponent<ShopControl>();
        Transform content = Obj("Content", shop.transform).transform;
        shop.panelSkin = Add<PanelSkin>("PanelSkin", content);
        shop.panelBow = Add<PanelBow>("PanelBow", content);
        shop.panelArmor = Add<PanelArmor>("PanelArmor", content);
        shop.panelArrow = Add<PanelArrow>("PanelArrow", content);
        // Prices by skin index; Skin1 is free.
        int[] skinPrice = { 0, 50, 100, 150, 200, 300 };
        shop.panelSkin.arrSkinElement = new SkinElement[6];
        for (int i = 0; i < 6; i++)
        {
            var e = Element<SkinElement>("Skin" + (i + 1), shop.panelSkin.transform);
            e.type = (SkinType)i;
            e.price = skinPrice[i];
            shop.panelSkin.arrSkinElement[i] = e;
        }
        // Price and required best score, by bow index; Bow3, for example, costs 150 and is
        // unlocked by a best score of 10.
        int[] bowPrice = { 0, 100, 150, 200, 250 }, bowScore = { 0, 5, 10, 20, 30 };
        shop.panelBow.arrBowElement = new BowElement[5];
        for (int i = 0; i < 5; i++)
        {
            var e = Element<BowElement>("Bow" + (i + 1), shop.panelBow.transform);
            e.type = (BowType)i;
            e.price = bowPrice[i];
            e.scoreUnlock = bowScore[i];
            e.txtDesc = "Best score " + bowScore[i] + " unlocks this bow";
            shop.panelBow.arrBowElement[i] = e;
        }
        shop.panelArmor.arrArmorElement = new ArmorElement[6];
        for (int i = 0; i < 6; i++)
        {
            var e = Element<ArmorElement>("Armor" + (i + 1), shop.panelArmor.transform);
            // Adding i to ArmorHead1 walks the helmet values in enum order, so Armor4 is
            // ArmorHead1 + 3 and costs 200.
            e.type = ItemType.ArmorHead1 + i;
            e.price = 50 * (i + 1);
            e.txtDesc = "Takes " + (i < 3 ? 2 : 3) + " arrows";
            shop.panelArmor.arrArmorElement[i] = e;
        }
        shop.panelArrow.arrArrowElement = new ShopArrowElement[4];
        for (int i = 0; i < 4; i++)
        {
            var e = Element<ShopArrowElement>("Arrow" + (i + 1), shop.panelArrow.transform);
            // Types start at 1, so value 0 of TYPE_ARROW gets no shop element.
            e.type = (TYPE_ARROW)(i + 1);
            e.price = 20;
            e.txtDesc = e.type + " arrows, 5 for 20 coins";
            e.imgAvatar = Add<Image>("avatar", e.transform);
            e.txtNumber = Label("txtNumber", e.transform);
            e.txtPrice = Label("txtPrice", e.transform);
            shop.panelArrow.arrArrowElement[i] = e;
        }
        shop.btnArrowSelect1 = Add<BtnArrowSelect>("BtnArrowSelect1", shop.transform);
        shop.btnArrowSelect2 = Add<BtnArrowSelect>("BtnArrowSelect2", shop.transform);
        shop.btnArrowSelect3 = Add<BtnArrowSelect>("BtnArrowSelect3", shop.transform);
        foreach (BtnArrowSelect b in new[] { shop.btnArrowSelect1, shop.btnArrowSelect2, shop.btnArrowSelect3 })
            b.img = Add<Image>("img", b.transform);
        shop.txtGold = Label("txtGold", shop.transform);
        GameObject description = Panel("Description", shop.transform);
        // The description panel slides like the others and has a TimeToLive of 2.
        description.AddComponent<TimeToLive>().time = 2;
        shop.txtDescription = Label("txtDescription", description.transform);
        return shop;
    }

    // ---------------------------------------------------------------- TwoPlayer

    static void TwoPlayer()
    {
        Camera();
        var manager = Add<TwoPlayerManager>("TwoPlayerManager");
        manager.arrSpriteArrow = Blanks("arrow", 6);
        manager.arrSkin = Skins();
        // The players start 13 units apart at x -6.5 and 6.5, with player 2 mirrored to face
        // player 1.
        manager.player1 = Duelist("Player1", manager.transform, -6.5f, -2.5f, false);
        manager.player2 = Duelist("Player2", manager.transform, 6.5f, -2.5f, true);
        manager.arrTrap = new TrapControl[6];
        for (int i = 0; i < 6; i++)
        {
            // Traps form a hidden 3 by 2 grid: i % 3 picks x -2.5, 0 or 2.5, the first three sit
            // at y 1.5 and the rest at -1, so Trap5 is at (0, -1).
            var trap = Add<TrapControl>("Trap" + (i + 1), manager.transform, -2.5f + (i % 3) * 2.5f, i < 3 ? 1.5f : -1f, false);
            Look(trap.gameObject, 0.8f, 0.8f);
            Body(trap.gameObject, RigidbodyType2D.Static, width: 0.8f, height: 0.8f);
            // orgPosition is read after parenting; the manager sits at the origin, so it equals
            // the local offset.
            trap.orgPosition = trap.transform.position;
            manager.arrTrap[i] = trap;
        }
        // The star is built at the scene root and only then handed to the pool as a template.
        var star = Add<StarControl>("Star");
        Look(star.gameObject, 0.8f, 0.8f);
        Body(star.gameObject, RigidbodyType2D.Kinematic, 0.5f);
        Pool(GameConfig.TextPool, Arrow<ArrowTwoPlayer>("ArrowTwoPlayer").gameObject, star.gameObject, Effect("GetItem", null, 1));

        Transform canvas = Canvas();
        var ui = canvas.gameObject.AddComponent<UIManagerTwoPlayer>();
        // Unlike PanelInGame in single player, this one starts active.
        var inGame = Add<InGameTwoPlayer>("PanelInGame", canvas);
        inGame.txtScorePlayer1 = Label("txtScorePlayer1", inGame.transform);
        inGame.txtScorePlayer2 = Label("txtScorePlayer2", inGame.transform);
        inGame.sliderPlayer1 = Add<Slider>("sliderPlayer1", inGame.transform);
        inGame.sliderPlayer2 = Add<Slider>("sliderPlayer2", inGame.transform);
        ui.inGamePanel = inGame;
        var result = Panel("PanelResult", canvas).AddComponent<TwoPlayerResult>();
        result.txtWiner = Label("txtWiner", result.transform);
        ui.resultPanel = result;
        ui.panelPause = Panel("PanelPause", canvas).AddComponent<PanelPauseTwoPlayer>();
        ui.panelRate = Add<RateUsManager>("PanelRate", canvas, 0, 0, false);

        // The scene's event trigger passes every touch to both bows.
        var touch = Add<EventTrigger>("TouchArea");
        // The handlers capture these two locals, so they call the bows built above.
        BowTwoPlayer bow1 = manager.player1.bowControl, bow2 = manager.player2.bowControl;
        touch.onPointerDown = () => { bow1.TouchBegin(); bow2.TouchBegin(); };
        touch.onDrag = () => { bow1.TouchMove(); bow2.TouchMove(); };
        touch.onPointerUp = () => { bow1.TouchUp(); bow2.TouchUp(); };
    }

    static CharTwoPlayer Duelist(string name, Transform parent, float x, float y, bool faceLeft)
    {
        CharTwoPlayer ch = Ragdoll<CharTwoPlayer>(name, parent, x, y, faceLeft);
        ch.particleImortal = Effect("particleImortal", ch.transform);
        ch.bowPosOrg = new Vector3(0, faceLeft ? 0.6f : -0.6f, 0);
        var bow = Add<BowTwoPlayer>("Bow", ch.leftArm.transform, 0, ch.bowPosOrg.y);
        Look(bow.gameObject, 0.3f, 1.2f);
        bow.rig = Body(bow.gameObject, RigidbodyType2D.Static);
        bow.bowStringLinerenderer = bow.gameObject.AddComponent<LineRenderer>();
        bow.character = ch;
        ch.bowControl = bow;
        return ch;
    }
}
