// The host's prefab assets: what the Unity project's prefabs and Resources hold, built once per
// process with the sizes, tags, layers and field values the game's scripts expect. Art is blank.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Path;
using UnityEngine;

public static class Prefabs
{
	public static readonly Dictionary<string, GameObject> All = new Dictionary<string, GameObject>();
	public const float Block = 0.64f;

	static GameObject Asset(string name, string tag, params Type[] components)
	{
		GameObject go = Engine.NewAsset(name);
		go.tag = tag;
		foreach (Type t in components) go.AddComponent(t);
		All[name] = go;
		return go;
	}

	static GameObject Child(GameObject parent, string name, float x, float y, params Type[] components)
	{
		GameObject go = Engine.NewAsset(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float offsetY = 0f)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		box.offset = new Vector2(0, offsetY);
		return box;
	}

	static Rigidbody2D Body(GameObject go, float gravityScale, bool kinematic)
	{
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = gravityScale;
		body.isKinematic = kinematic;
		body.fixedAngle = true;
		return body;
	}

	/// <summary>A block a player stands on or bumps: solid, with a trigger a little taller to feel the touch.</summary>
	static GameObject SolidBlock(string name, string tag)
	{
		GameObject go = Asset(name, tag, Sprite);
		Box(go, Block, Block, false);
		Box(go, Block, Block + 0.08f, true);
		return go;
	}

	static readonly Type[] Sprite = { typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer) };

	/// <summary>A sprite with a script, a trigger box and, for a walker, a body without gravity.</summary>
	static T Enemy<T>(string name, string tag, float width, float height, bool body) where T : BaseEnemy
	{
		GameObject go = Asset(name, tag, Sprite);
		Box(go, width, height, true);
		if (body) Body(go, 0f, false);
		go.AddComponent<Movement>();
		go.AddComponent<HOPath>();
		T enemy = go.AddComponent<T>();
		enemy.width = width;
		enemy.heigh = height;
		return enemy;
	}

	static T Popup<T>(string name) where T : BaseUIManager
	{
		GameObject go = Asset(name, "Untagged");
		UITweener tween = go.AddComponent<UITweener>();
		tween.duration = 0.25f;
		T popup = go.AddComponent<T>();
		popup.tweens = new[] { tween };
		popup.transparent = Child(go, "Transparent", 0, 0);
		popup.transparent.SetActive(false);
		Resources.Register(name, go);
		return popup;
	}

	static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Child(parent, name, 0, 0, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static void Build()
	{
		if (All.Count > 0) return;

		// The player: sizes from Scaler (small body 0.34 x 0.672, sprite scale 0.7).
		GameObject player = Asset("Player", "Player", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer));
		player.layer = LayerMask.NameToLayer("Player");
		player.GetComponent<tk2dSprite>().scale = new Vector3(0.7f, 0.7f, 0.7f);
		Box(player, 0.34f, 0.672f, false);
		Body(player, 0f, false);
		player.AddComponent<CharacterController2D>();
		player.AddComponent<Scaler>().heigh = 0.672f;
		player.AddComponent<PipeMovement>();
		Player p = player.AddComponent<Player>();
		p.fireBallPosRight = Child(player, "FireRight", 0.45f, 0f).transform;
		p.fireBallPosJumpRight = Child(player, "FireJumpRight", 0.45f, 0.15f).transform;
		p.fireBallPosLeft = Child(player, "FireLeft", -0.45f, 0f).transform;
		p.fireBallPosJumpLeft = Child(player, "FireJumpLeft", -0.45f, 0.15f).transform;

		// Level geometry: ground and walls are solid boxes tagged Background; size is set per scene.
		Box(Asset("Ground", "Background", typeof(MeshRenderer)), 1f, 1f, false);
		Box(Asset("Boundary", "Boundary", typeof(Boundary)), 1f, 1f, true);
		Asset("Background", "Untagged", typeof(MeshRenderer));

		SolidBlock("Brick", "Brick").AddComponent<Brick>();
		SolidBlock("BlackBox", "BlackBox").AddComponent<BlackBox>();
		foreach (string name in new[] { "CoinBox", "FlowerBox", "MushRoomBox", "StarBox" })
		{
			SolidBlock(name, "BlackBox").AddComponent<BlackBox>().type = name == "CoinBox" ? BoxBonusType.COIN_BONUS
				: name == "FlowerBox" ? BoxBonusType.FLOWER_BONUS : name == "StarBox" ? BoxBonusType.STAR_BONUS : BoxBonusType.MUSHROOM_BONUS;
		}

		// Pooled effects and items (PrefabManager's list).
		foreach (string name in new[] { "MushRoom", "FlowerBonus", "StarBonus" })
		{
			GameObject bonus = Asset(name, "Bonus", Sprite);
			Box(bonus, Block, Block, true);
			Bonus b = bonus.AddComponent<Bonus>();
			b.height = Block;
			b.type = name == "MushRoom" ? BonusType.MUSHROOM : name == "StarBonus" ? BonusType.STAR : BonusType.FLOWER;
		}
		GameObject coin = Asset("Coin", "Untagged", Sprite);
		coin.AddComponent<Coin>().animator = coin.GetComponent<tk2dSpriteAnimator>();
		GameObject coinNumber = Asset("CoinNumber", "Untagged", typeof(tk2dTextMesh));
		coinNumber.AddComponent<CoinNumber>().text = coinNumber.GetComponent<tk2dTextMesh>();
		GameObject breaker = Asset("BrickBreaker", "Untagged");
		BrickBreaker bb = breaker.AddComponent<BrickBreaker>();
		bb.topLeftBody = Body(Child(breaker, "TopLeft", 0, 0, Sprite), 1f, false);
		bb.topRightBody = Body(Child(breaker, "TopRight", 0, 0, Sprite), 1f, false);
		bb.bottomLeftBody = Body(Child(breaker, "BottomLeft", 0, 0, Sprite), 1f, false);
		bb.bottomRightBody = Body(Child(breaker, "BottomRight", 0, 0, Sprite), 1f, false);
		bb.topLeftForce = new Vector3(-2, 6, 0);
		bb.topRightForce = new Vector3(2, 6, 0);
		bb.bottomLeftForce = new Vector3(-1.5f, 4, 0);
		bb.bottomRightForce = new Vector3(1.5f, 4, 0);
		Asset("Bomb", "Untagged", Sprite).AddComponent<Bomb>();
		// Half a block; its ray below (width) spans the middle quarter, so a wall it runs into within a frame
		// is not read as ground to bounce on.
		FireBall fire = Enemy<FireBall>("FireBall", "FireBall", 0.32f, 0.32f, false);
		fire.width = 0.08f;
		Body(fire.gameObject, 3f, false);
		fire.forceDownRight = new Vector2(7, -3);
		fire.forceUpRight = new Vector2(7, 4);
		fire.forceDownLeft = new Vector2(-7, -3);
		fire.forceUpLeft = new Vector2(-7, 4);
		GameObject shot = Asset("ShotItem", "ShotItem", Sprite);
		Box(shot, 0.4f, 0.3f, true);
		Body(shot, 0f, false);
		shot.AddComponent<ShotItem>().speed = 4f;

		// Enemies.
		Enemy<Goomba>("Goomba", "Enemy", 0.6f, 0.6f, true).GetComponent<Movement>().speed = 1.5f;
		Enemy<KoopaNormal>("KoopaNormal", "Enemy", 0.6f, 0.9f, true).GetComponent<Movement>().speed = 1.5f;
		// The shell spawns 0.13 below the Koopa, so 0.26 shorter it stands on the Koopa's ground.
		Enemy<KoopaRoot>("KoopaRoot", "KoopaRoot", 0.6f, 0.64f, true).GetComponent<Movement>().speed = 6f;
		Enemy<FlyKoopa>("FlyKoopa", "Enemy", 0.6f, 0.9f, false).speed = 2f;
		Body(All["FlyKoopa"], 0f, true);
		Enemy<BatAI>("BatAI", "Enemy", 0.6f, 0.5f, true).speed = 2f;
		GameObject shooter = Asset("ShooterAI", "Untagged", Sprite);
		shooter.AddComponent<ShooterAI>().shotLeftPos = Child(shooter, "ShotLeft", -0.6f, 0f).transform;

		// Hazards and moving things.
		FirePipe firePipe = Enemy<FirePipe>("FirePipe", "Enemy", 0.5f, 1.5f, false);
		firePipe.delay = 1f;
		Box(Asset("Spike", "Untagged", Sprite), Block, 0.36f, true);
		All["Spike"].AddComponent<Spike>();
		Box(Asset("PipeTrap", "Untagged", Sprite), Block, Block, true);
		All["PipeTrap"].AddComponent<PipeTrap>().speed = 2f;
		foreach (Type t in new[] { typeof(Wheel), typeof(WheelBall) })
		{
			GameObject wheel = Asset(t.Name, "Untagged", Sprite);
			Box(wheel, Block, Block, true);
			Body(wheel, 1f, true);
			wheel.AddComponent(t);
		}
		Box(Asset("Ball", "Untagged", Sprite), 0.5f, 0.5f, true);
		All["Ball"].AddComponent<Ball>();
		GameObject pendulum = Asset("Pendulum", "Untagged", typeof(LineRenderer));
		Pendulum pd = pendulum.AddComponent<Pendulum>();
		pd.hingleJoint = Child(pendulum, "Joint", 0, 0, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>();
		pd.hingleJoint.connectedAnchor = new Vector2(0, 2);
		GameObject ball = Child(pendulum, "Ball", 0, -2, typeof(Ball), typeof(MeshRenderer));
		Box(ball, 0.5f, 0.5f, true);
		pd.ball = ball.transform;
		pd.line = pendulum.GetComponent<LineRenderer>();
		Asset("Rotate", "Untagged", Sprite).AddComponent<Rotate>().speed = 90f;
		Asset("RotatingItem", "Untagged", Sprite).AddComponent<RotatingItem>().speed = 2f;

		GameObject platform = Asset("LippingPlatform", "Background", Sprite);
		Box(platform, Block * 3, 0.32f, false);
		Box(platform, Block * 3, 0.48f, true);
		platform.AddComponent<LippingPlatform>().speed = 1f;
		SolidBlock("Ice", "Background").AddComponent<Ice>();
		SolidBlock("Spring", "Untagged").AddComponent<Spring>().force = new Vector2(0, 6);
		Box(Asset("FreeFallUnlocker", "Untagged", typeof(FreeFallUnlocker)), 1f, 4f, true);
		Box(Asset("CoinSwing", "Untagged", Sprite), 0.5f, 0.5f, true);
		All["CoinSwing"].AddComponent<CoinSwing>();
		Box(Asset("WinFlag", "Untagged", Sprite), 0.3f, 4f, true);
		All["WinFlag"].AddComponent<WinFlag>();

		// Pipes: a vertical one entered from above, a horizontal one from the left.
		foreach (string name in new[] { "Pipe", "PipeSide" })
		{
			bool side = name == "PipeSide";
			GameObject pipe = Asset(name, "EntryPipe", Sprite);
			float w = Block * 2, h = side ? Block : Block * 2;
			// The trigger reaches just past the entry side, short of the entry ray 0.02 out.
			Box(pipe, w, h, false);
			Box(pipe, side ? w + 0.03f : w, side ? h : h + 0.03f, true);
			EntryPipe entry = pipe.AddComponent<EntryPipe>();
			entry.entry = side ? IEntry.Horiziontal : IEntry.Vertial;
			entry.width = w;
			entry.heigh = h;
		}

		// Level managers, HUD and cameras.
		Asset("GameManager", "Untagged", typeof(GameManager));
		Asset("MapManager", "Untagged", typeof(MapManager));
		Asset("PrefabManager", "Untagged", typeof(PrefabManager)).GetComponent<PrefabManager>().prefabReferences = Array.ConvertAll(
			new[] { "FireBall", "Coin", "CoinNumber", "BrickBreaker", "Bomb", "KoopaRoot", "KoopaNormal", "ShotItem", "MushRoom",
				"StarBonus", "FlowerBonus", "CoinBox", "FlowerBox", "MushRoomBox", "StarBox" }, n => All[n].transform);
		GameObject camera = Asset("Camera", "MainCamera", typeof(Camera), typeof(tk2dUICamera), typeof(CameraFollow));
		camera.transform.position = new Vector3(0, 0, -10);
		Asset("UICamera", "MainCamera", typeof(Camera), typeof(tk2dUICamera)).transform.position = new Vector3(0, 0, -10);

		GameObject hud = Asset("HUD", "Untagged");
		HudManager hm = hud.AddComponent<HudManager>();
		hm.spriteRight = Child(hud, "Right", 0, 0, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
		hm.spriteLeft = Child(hud, "Left", 0, 0, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
		hm.spriteJump = Child(hud, "Jump", 0, 0, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
		hm.spriteDown = Child(hud, "Down", 0, 0, typeof(tk2dSlicedSprite), typeof(tk2dUIItem)).GetComponent<tk2dSlicedSprite>();
		hm.buttonDown = hm.spriteDown.GetComponent<tk2dUIItem>();
		hm.buttonFire = Hidden(Child(hud, "Fire", 0, 0, typeof(tk2dSlicedSprite)));
		hm.spriteFire = hm.buttonFire.GetComponent<tk2dSlicedSprite>();
		hm.hand = Hidden(Child(hud, "Hand", 0, 0, typeof(tk2dSprite)));
		hm.score = Child(hud, "Score", 0, 0, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		hm.coin = Child(hud, "Coin", 0, 0, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		hm.life = Child(hud, "Life", 0, 0, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		// The d-pad takes the lower left of the screen.
		VCDPadBase dpad = Child(hud, "DPad", 0, 0, typeof(VCDPadBase)).GetComponent<VCDPadBase>();
		dpad.touchZone = new Rect(0, 0, 300, 300);

		// Resources loaded by name: popups, the ad manager, analytics and the config loader.
		Popup<PauseManager>("PauseManager");
		PopupManager popup = Popup<PopupManager>("PopupManager");
		popup.content = Label(popup.gameObject, "Content");
		Popup<GameOver>("GameOver");
		Popup<QuitManager>("QuitManager");
		LevelComplete complete = Popup<LevelComplete>("LevelComplete");
		complete.scoreLabel = Hidden(Label(complete.gameObject, "Score").gameObject).GetComponent<UILabel>();
		complete.coinReward = Hidden(Label(complete.gameObject, "CoinReward").gameObject).GetComponent<UILabel>();
		complete.level = Label(complete.gameObject, "Level");
		complete.stars = new UITweener[3];
		for (int i = 0; i < 3; i++)
		{
			complete.stars[i] = Hidden(Child(complete.gameObject, "Star" + (i + 1), 0, 0, typeof(UITweener))).GetComponent<UITweener>();
			complete.stars[i].duration = 0.3f;
		}
		MissionManager mission = Popup<MissionManager>("MissionManager");
		mission.content = Label(mission.gameObject, "Content");
		mission.coinReward = Label(mission.gameObject, "CoinReward");
		BPScreenShot shotPopup = Popup<BPScreenShot>("BPScreenShot");
		shotPopup.screenTexture = Child(shotPopup.gameObject, "Screen", 0, 0, typeof(UITexture)).GetComponent<UITexture>();
		shotPopup.userInput = Label(shotPopup.gameObject, "Input", "Type something here");

		GameObject item = Asset("FBUserItem", "Untagged");
		FBUserItem userItem = item.AddComponent<FBUserItem>();
		userItem.userAvartar = Child(item, "Avatar", 0, 0, typeof(UITexture)).GetComponent<UITexture>();
		userItem.userName = Label(item, "Name");
		userItem.checkToggle = Child(item, "Check", 0, 0, typeof(UIToggle)).GetComponent<UIToggle>();
		BPCustomFriend friends = Popup<BPCustomFriend>("BPCustomFriend");
		friends.gridView = Child(friends.gameObject, "Grid", 0, 0, typeof(UIGrid)).GetComponent<UIGrid>();
		friends.sellectAllToggle = Child(friends.gameObject, "SelectAll", 0, 0, typeof(UIToggle)).GetComponent<UIToggle>();
		friends.background = Hidden(Child(friends.gameObject, "Background", 0, 0));
		friends.userItemPrefabs = userItem;

		GameObject adItem = Asset("CrossAdsItem", "Untagged");
		CrossAdsItem ad = adItem.AddComponent<CrossAdsItem>();
		ad.icon = Child(adItem, "Icon", 0, 0, typeof(UITexture)).GetComponent<UITexture>();
		ad.title = Label(adItem, "Title");
		ad.description = Label(adItem, "Description");
		GameObject ads = Asset("CrossAdsManager", "Untagged");
		CrossAdsManager cam = ads.AddComponent<CrossAdsManager>();
		cam.crossAdsItemPrefab = ad;
		cam.adsScroolView = Hidden(Child(ads, "AdsScrollView", 0, 0));
		cam.crossAdsGrid = Child(cam.adsScroolView, "Grid", 0, 0, typeof(UIGrid)).GetComponent<UIGrid>();
		cam.moreAd = Hidden(Child(ads, "MoreAd", 0, 0));
		cam.floatAds = Hidden(Child(ads, "FloatAds", 0, 0));
		cam.adsIcon = Child(cam.floatAds, "Icon", 0, 0, typeof(UITexture)).GetComponent<UITexture>();
		cam.exitAd = Hidden(Child(ads, "ExitAd", 0, 0));
		cam.exitAdImg = Child(cam.exitAd, "Image", 0, 0, typeof(UITexture)).GetComponent<UITexture>();
		cam.playExitAdButton = Child(cam.exitAd, "Play", 0, 0);
		cam.quitPopup = Hidden(Child(ads, "QuitPopup", 0, 0));
		cam.transparent = Hidden(Child(ads, "Transparent", 0, 0));
		FloatAdPostion corners = Child(ads, "FloatAdPos", 0, 0, typeof(FloatAdPostion)).GetComponent<FloatAdPostion>();
		corners.topLeft = Child(corners.gameObject, "TopLeft", -6, 3).transform;
		corners.topRight = Child(corners.gameObject, "TopRight", 6, 3).transform;
		corners.bottomLeft = Child(corners.gameObject, "BottomLeft", -6, -3).transform;
		corners.bottomRight = Child(corners.gameObject, "BottomRight", 6, -3).transform;
		corners.floatIcon = cam.floatAds.transform;
		cam.floatAdPos = corners;
		Resources.Register("CrossAdsManager", ads);

		GameObject analytics = Asset("GAv3", "Untagged", typeof(GoogleAnalyticsV3), typeof(ScreenTrack));
		GoogleAnalyticManager gam = analytics.AddComponent<GoogleAnalyticManager>();
		gam.googleAnalytic = analytics.GetComponent<GoogleAnalyticsV3>();
		gam.screen = analytics.GetComponent<ScreenTrack>();
		Resources.Register("GAv3", analytics);
		// The config is a local file shipped with the example: no outside address is called.
		Asset("GameConfigLoader", "Untagged", typeof(GameConfigLoader)).GetComponent<GameConfigLoader>().configUrl = "file://config.json";
		Resources.Register("GameConfigLoader", All["GameConfigLoader"]);

		Asset("BPFacebookExample", "Untagged", typeof(BPFacebookExample));
		Asset("CrossAdsTest", "Untagged", typeof(CrossAdsTest));
		Asset("GoogleAnalyticExample", "Untagged", typeof(GoogleAnalyticExample));
		GameObject pad = Asset("CNThrowableTouchpad", "Untagged", typeof(CNThrowableTouchpad));
		pad.GetComponent<CNThrowableTouchpad>().touchZone = new Rect(800, 0, 480, 480);
	}
}
