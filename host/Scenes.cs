// The scenes the engine would load from its files: each builder makes the objects, components and field values the scripts read.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All builders are static and share no state: each call makes new objects through Obj, so two
/// calls with the same name give two separate objects, and a later search by name, such as
/// Program.Clickable, sees both in Engine.Objects.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Each scene name is paired with its builder; Program.Main loads "scene_loading" when
		// started with no argument, so that name has to stay registered here.
		Engine.RegisterScene("scene_loading", Loading);
		Engine.RegisterScene("scene_menu", Menu);
		Engine.RegisterScene("scene_jeu2", Game);
		Engine.RegisterScene("scene_tools", Tools);
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		// Obj is the base of every other builder: the object gets its name, is parented only when
		// a parent is given (null leaves it at the root), and only then gets its active flag.
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.active = active;
		return go;
	}

	public static GameObject Prefab(string name)
	{
		GameObject go = Obj(name);
		// Prefab builds an ordinary object first and then passes it to Engine.MarkPrefab; the
		// scripts get these through their prefab fields, such as gm.prefabPiece.
		Engine.MarkPrefab(go);
		return go;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		// The sprite sits on a new child named name under parent, not on parent itself; with no
		// spriteName it keeps the empty name.
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = spriteName;
		return s;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A static label whose text is a key of the language file.
	public static UILabel Text(string name, GameObject parent, string key)
	{
		// The key itself becomes the label's text, and the BaseUILabelTranslation added to the
		// same object is what that key is meant for.
		UILabel l = Label(name, parent, key);
		l.gameObject.AddComponent<BaseUILabelTranslation>();
		return l;
	}

	// A button: a Collider and a UIButtonMessage sending functionName to target, with a translated caption.
	public static GameObject Button(string name, GameObject parent, GameObject target, string functionName, string key = null)
	{
		GameObject go = Obj(name, parent);
		// The BoxCollider is what makes Program.IsClickable list the object and lets Program's
		// click command send it "OnClick"; the UIButtonMessage beside it holds target and
		// functionName.
		go.AddComponent<BoxCollider>();
		UIButtonMessage m = go.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = functionName;
		// Without a key no caption child is made, and Program.Show lists the button by its bare
		// name; with one, the child is always named "label".
		if (key != null) Text("label", go, key);
		return go;
	}

	public static UIAtlas Atlas(string name)
	{
		// Each call makes a new atlas prefab, so the menu's and the game's atlasLion are separate
		// objects; in Game, atlasOther and atlasDecor2 are built once and passed to both Decor
		// prefabs.
		return Prefab(name).AddComponent<UIAtlas>();
	}

	public static UIFont Font(string name)
	{
		return Prefab(name).AddComponent<UIFont>();
	}

	// A prefab holding a sprite, the kind of piece the game's scripts copy and place themselves.
	public static GameObject SpritePrefab(string name, string spriteName = "")
	{
		GameObject go = Prefab(name);
		// Unlike Sprite, this puts the UISprite on the prefab object itself rather than on a
		// child.
		go.AddComponent<UISprite>().spriteName = spriteName;
		return go;
	}

	public static GameObject At(GameObject go, float x, float y)
	{
		// z is always reset to 0, and the same object comes back so a builder's result can be
		// placed in one expression, as in At(Button(...), x, y).
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject MainCamera()
	{
		GameObject cam = Obj("Main Camera");
		// The camera is tagged "MainCamera" and set 49 units back along z from the panels at the
		// origin; every scene builder here except Tools ignores the returned object.
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0, -49);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraMain>();
		return cam;
	}

	// ---- scene_loading ----

	static void Loading()
	{
		MainCamera();
		GameObject root = Obj("loading");
		// LoadingManager gets all its references here: two labels, six animal sprites, the two
		// reference fonts and their per-language replacements.
		LoadingManager lm = root.AddComponent<LoadingManager>();
		lm.labelLoading = Label("labelLoading", root);
		lm.labelTips = Label("labelTips", root);
		lm.spriteLion = Sprite("spriteLion", root, "Lion_Idle_1");
		lm.spritePanda = Sprite("spritePanda", root, "Panda_Idle_1");
		lm.spriteElephant = Sprite("spriteElephant", root, "Elephant_Idle_1");
		lm.spritePanther = Sprite("spritePanther", root, "Panther_Idle_1");
		lm.spriteGirafe = Sprite("spriteGirafe", root, "Girafe_Idle_1");
		lm.spritePingouin = Sprite("spritePingouin", root, "Pingouin_Idle_1");
		// All six animal sprites start far below the origin at y -1000, so none is in sight when
		// the scene opens.
		foreach (UISprite s in new[] { lm.spriteLion, lm.spritePanda, lm.spriteElephant, lm.spritePanther, lm.spriteGirafe, lm.spritePingouin })
			s.transform.localPosition = new Vector3(0, -1000, 0);
		UIFont fontMain = Font("fontMain");
		UIFont fontTitle = Font("fontTitle");
		// The reference list and each replacement list are built in the same order, main font then
		// title font; the "ja" entry and the "default" entry each hold one such pair.
		lm.listFontRef = new List<UIFont> { fontMain, fontTitle };
		lm.listFontReplacement = new List<FontReplace> {
			new FontReplace { lng = "ja", listFont = new List<UIFont> { Font("fontMainJa"), Font("fontTitleJa") } },
			new FontReplace { lng = "default", listFont = new List<UIFont> { Font("fontMainLatin"), Font("fontTitleLatin") } }
		};
	}

	// ---- scene_tools ----

	static void Tools()
	{
		GameObject cam = MainCamera();
		// The tools scene has no panels or buttons: only Camera components and a UIViewport have
		// colliders' counterparts, so Program.Show lists no buttons here.
		Obj("achievWriter").AddComponent<AchievWriter>();
		GameObject plugin = Obj("plugin");
		PluginScript ps = plugin.AddComponent<PluginScript>();
		// The achievement adder gets the PluginScript built just above, so both must be created
		// before these fields are set.
		__AddAchievements add = Obj("addAchievements").AddComponent<__AddAchievements>();
		// The string and flag values below are set as they stand; each platform has its own ID
		// base, and each kind of entry its own prefix and increment flag.
		add.ps = ps;
		add.baseIDAndroid = "game.";
		add.baseIDIOS = "game.ios.";
		add.availableOnAndroid = true;
		add.availableOnIos = true;
		add.prefixAchiev = "achiev";
		add.incrementIDAchiev = true;
		add.prefixLead = "score";
		add.incrementIDLead = true;
		add.suffixDescIOS = "ios ";
		GameObject viewport = Obj("viewportCamera");
		viewport.AddComponent<Camera>();
		UIViewport vp = viewport.AddComponent<UIViewport>();
		// The viewport reads from the main camera's Camera component; its corners are root objects
		// at (-1.2, 1.8) and (1.2, -1.8), a 2.4 by 3.6 area centred on the origin.
		vp.sourceCamera = cam.GetComponent<Camera>();
		vp.topLeft = Obj("topLeft").transform;
		vp.topLeft.localPosition = new Vector3(-1.2f, 1.8f, 0);
		vp.bottomRight = Obj("bottomRight").transform;
		vp.bottomRight.localPosition = new Vector3(1.2f, -1.8f, 0);
	}

	// ---- scene_menu ----

	// Kept across scenes by their own Awake; a second copy removes itself.
	static void Services()
	{
		// Every service object is made at the root, with no parent, in the order varsManager,
		// saveManager, soundManager, plugin, appOfTheDay.
		Obj("varsManager").AddComponent<VarsManager2>();
		Obj("saveManager").AddComponent<SaveManager>();
		GameObject sound = Obj("soundManager");
		SoundManager sm = sound.AddComponent<SoundManager>();
		sm.listSound = new List<AudioClip>();
		// One AudioClip per SoundType name, named after it; Enum.GetNames orders the names by the
		// enum's values, so listSound follows that order.
		foreach (string n in System.Enum.GetNames(typeof(SoundType)))
			sm.listSound.Add(new AudioClip { name = n });
		// All seven AudioSources sit on the one soundManager object: two in listAudio and five in
		// effect.
		sm.listAudio = new[] { sound.AddComponent<AudioSource>(), sound.AddComponent<AudioSource>() };
		sm.effect = new AudioSource[5];
		for (int i = 0; i < 5; i++) sm.effect[i] = sound.AddComponent<AudioSource>();
		GameObject plugin = Obj("plugin");
		plugin.AddComponent<PluginScript>();
		// Unlike the tools scene's plugin object, this one carries MyEventHandler beside
		// PluginScript.
		plugin.AddComponent<MyEventHandler>();
		Obj("appOfTheDay").AddComponent<AppOfTheDayU5>();
	}

	static void Menu()
	{
		// Services runs before the camera and managers, so the service objects come first in the
		// scene's object order.
		Services();
		MainCamera();
		Obj("background").AddComponent<UITiledSprite>().spriteName = "bg_menu";
		GameObject menus = Obj("menusManager");
		// The four manager objects are made before the panels because the buttons below name them
		// as their targets.
		MenusManager mm = menus.AddComponent<MenusManager>();
		GameObject shop = Obj("shopManager");
		ShopManager sh = shop.AddComponent<ShopManager>();
		GameObject levels = Obj("levelsLoader");
		LevelsLoader ll = levels.AddComponent<LevelsLoader>();
		GameObject achievs = Obj("achievLoader");
		AchievLoader al = achievs.AddComponent<AchievLoader>();

		mm.panelSPLASH = Obj("panelSPLASH");
		// home
		GameObject home = mm.panelHOME = Obj("panelHOME");
		// Only the first letter is a UITexture; the other six letters are UISprites with letter
		// sprite names.
		mm.spriteLetterA = Obj("spriteLetterA", home).AddComponent<UITexture>();
		mm.spriteLetterN = Sprite("spriteLetterN", home, "letter_n");
		mm.spriteLetterI = Sprite("spriteLetterI", home, "letter_i");
		mm.spriteLetterM = Sprite("spriteLetterM", home, "letter_m");
		mm.spriteLetterA2 = Sprite("spriteLetterA2", home, "letter_a");
		mm.spriteLetterL = Sprite("spriteLetterL", home, "letter_l");
		mm.spriteLetterS = Sprite("spriteLetterS", home, "letter_s");
		// Home buttons all send to menusManager; the caption key here equals the button's name.
		Button("btnPlay", home, menus, "setMODES", "btnPlay");
		GameObject btnShop = Button("btnShop", home, menus, "setSHOP", "btnShop");
		// The badge is a child of btnShop added after its "label" child, so Program.LabelIn, which
		// tries children in order, still finds the caption first.
		GameObject badge = Sprite("badgeShop", btnShop, "badge").gameObject;
		badge.AddComponent<scriptBoutonShop>().labelNum = Label("labelNum", badge);
		Button("btnAchievements", home, menus, "setACHIEVEMENTS", "btnAchievements");
		Button("btnSettings", home, menus, "setSETTINGS", "btnSettings");
		string[] animals = { "Lion", "Panda", "Elephant", "Panther", "Girafe", "Pingouin" };
		var sprites = new UISprite[6];
		var strokes = new UISprite[6];
		// For each animal, i=2 for instance gives spriteElephant "Elephant_Idle_1",
		// spriteElephantStroke "Elephant_Stroke" and a caption-less btnSelectElephant sending
		// "selectElephant".
		for (int i = 0; i < 6; i++)
		{
			sprites[i] = Sprite("sprite" + animals[i], home, animals[i] + "_Idle_1");
			strokes[i] = Sprite("sprite" + animals[i] + "Stroke", home, animals[i] + "_Stroke");
			Button("btnSelect" + animals[i], home, menus, "select" + animals[i]);
		}
		// The arrays follow the animals array, so index 0 is Lion through index 5 Pingouin;
		// reordering animals changes which field gets which sprite.
		mm.spriteLion = sprites[0]; mm.spritePanda = sprites[1]; mm.spriteElephant = sprites[2];
		mm.spritePanther = sprites[3]; mm.spriteGirafe = sprites[4]; mm.spritePingouin = sprites[5];
		mm.spriteLionStroke = strokes[0]; mm.spritePandaStroke = strokes[1]; mm.spriteElephantStroke = strokes[2];
		mm.spritePantherStroke = strokes[3]; mm.spriteGirafeStroke = strokes[4]; mm.spritePingouinStroke = strokes[5];
		mm.spriteMedailleLeft = Sprite("spriteMedailleLeft", home, "medal");
		mm.spriteMedailleRight = Sprite("spriteMedailleRight", home, "medal");
		mm.btnAppOfTheDayAndroid = Obj("btnAppOfTheDayAndroid", home);
		// These two buttons get a BoxCollider, so they are clickable, but no UIButtonMessage; what
		// a click does rests with ClickAppOfTheDay.
		mm.btnAppOfTheDayAndroid.AddComponent<BoxCollider>();
		mm.btnAppOfTheDayAndroid.AddComponent<ClickAppOfTheDay>();
		mm.btnAppOfTheDayIOS = Obj("btnAppOfTheDayIOS", home);
		mm.btnAppOfTheDayIOS.AddComponent<BoxCollider>();
		mm.btnAppOfTheDayIOS.AddComponent<ClickAppOfTheDay>();
		// Only the iOS button gets KillMeIfNotIOS on top of the same two components.
		mm.btnAppOfTheDayIOS.AddComponent<KillMeIfNotIOS>();
		// modes
		GameObject modes = mm.panelMODES = Obj("panelMODES");
		Text("titleModes", modes, "modesTitle");
		Button("btnLevels", modes, menus, "setLEVELS", "btnLevels");
		mm.btnSurvival = Button("btnSurvival", modes, menus, "loadGameSurvival", "btnSurvival");
		// btnSurvival gets a UIButton beside its UIButtonMessage, and MenusManager keeps a
		// reference to the object.
		mm.btnSurvival.AddComponent<UIButton>();
		Text("titleBestDistance", modes, "bestDistance");
		mm.labelBestSurvial = Label("labelBestSurvial", modes);
		// panelInfoUnlock is a child of the modes panel and holds its own translated label.
		mm.panelInfoUnlock = Obj("panelInfoUnlock", modes);
		Text("labelInfoUnlock", mm.panelInfoUnlock, "infoUnlock");
		mm.btnRetourModes = Button("btnRetourModes", modes, menus, "setHOME", "btnBack");
		// settings
		GameObject settings = mm.panelSETTINGS = Obj("panelSETTINGS");
		UILabel settingsTitle = Text("titleSettings", settings, "settingsTitle");
		// The settings title carries two more components on top of the translation one, one of
		// them given a JapaneseResize of 80.
		settingsTitle.gameObject.AddComponent<ResizeFontTranslation>().JapaneseResize = 80;
		settingsTitle.gameObject.AddComponent<CCTextTranslation>();
		// The three checkboxes send setMusic, setSFX and setVibrate; MenusManager keeps each
		// object.
		mm.checkboxMusic = Checkbox("checkboxMusic", settings, "setMusic", "settingsMusic");
		mm.checkboxSFX = Checkbox("checkboxSFX", settings, "setSFX", "settingsSound");
		mm.checkboxVibrate = Checkbox("checkboxVibrate", settings, "setVibrate", "settingsVibrate");
		Button("btnAbout", settings, menus, "setAbout", "btnAbout");
		Button("btnShare", settings, menus, "setShare", "btnShare");
		Button("btnFeedback", settings, menus, "setFeedback", "btnFeedback");
		Button("btnPage", settings, menus, "goFb", "btnPage");
		Button("btnMoreGames", settings, menus, "setMore", "btnMoreGames");
		mm.btnRestore = Button("btnRestore", settings, menus, "setRestore", "btnRestore");
		mm.btnGameCenter = Button("btnGameCenter", settings, menus, "openGameCenter", "btnGameCenter");
		mm.btnRetourSettings = Button("btnRetourSettings", settings, menus, "setHOME", "btnBack");
		// achievements
		GameObject achPanel = mm.panelACHIEVEMENTS = Obj("panelACHIEVEMENTS");
		Text("titleAchievements", achPanel, "achievTitle");
		// AchievLoader gets the grid to fill, the count label and the tile prefab built by
		// AchievTile.
		al.grid = Obj("gridAchiev", achPanel);
		al.grid.AddComponent<UIGrid>();
		al.nbr = Label("labelNbAchiev", achPanel);
		al.item = AchievTile();
		mm.btnRetourAchiev = Button("btnRetourAchiev", achPanel, menus, "setHOME", "btnBack");
		// levels
		GameObject lvPanel = mm.panelLEVELS = Obj("panelLEVELS");
		// The levels loader is told which object is the menus manager, while its own arrows below
		// send to levelsLoader instead.
		ll.menuManager = menus;
		ll.bg = Sprite("bgLevels", lvPanel, "bg_levels");
		ll.labelWorld = Label("labelWorld", lvPanel);
		ll.labelNbEtoile = Label("labelNbEtoile", lvPanel);
		ll.grid = Obj("gridLevels", lvPanel);
		ll.grid.AddComponent<UIGrid>();
		// The arrow buttons have no caption; what is stored is the UIButton added to each, not the
		// object.
		ll.boutonLeft = Button("leftWorld", lvPanel, levels, "leftWorld").AddComponent<UIButton>();
		ll.boutonRight = Button("rightWorld", lvPanel, levels, "rightWorld").AddComponent<UIButton>();
		// LevelTile hands back the tile's UIButton rather than its GameObject, as
		// LevelsLoader.item takes.
		ll.item = LevelTile();
		mm.btnRetourLevels = Button("btnRetourLevels", lvPanel, menus, "setMODES", "btnBack");
		// shop
		GameObject shopPanel = mm.panelSHOP = Obj("panelSHOP");
		Text("titleShop", shopPanel, "shopTitle");
		// Each tab sends its function to the shopManager object.
		sh.boutonUpgrades = Tab("boutonUpgrades", shopPanel, shop, "setUpgrades");
		sh.boutonAnimals = Tab("boutonAnimals", shopPanel, shop, "setAnimals");
		sh.boutonInApp = Tab("boutonInApp", shopPanel, shop, "setInApp");
		sh.gridUpgrades = Obj("gridUpgrades", shopPanel);
		sh.gridUpgrades.AddComponent<UIGrid>();
		sh.gridAnimals = Obj("gridAnimals", shopPanel);
		sh.gridAnimals.AddComponent<UIGrid>();
		sh.gridInApp = Obj("gridInApp", shopPanel);
		sh.gridInApp.AddComponent<UIGrid>();
		sh.labelTune = Label("labelTune", shopPanel);
		sh.laDescription = Label("laDescription", shopPanel);
		// The shop gets nine atlases of its own, made here as prefabs.
		sh.atlasLion = Atlas("atlasLion"); sh.atlasPanda = Atlas("atlasPanda"); sh.atlasPanther = Atlas("atlasPanther");
		sh.atlasElephant = Atlas("atlasElephant"); sh.atlasGirafe = Atlas("atlasGirafe"); sh.atlasPingouin = Atlas("atlasPingouin");
		sh.atlasOther = Atlas("atlasOther"); sh.atlasUi = Atlas("atlasUi"); sh.atlasPlatforme = Atlas("atlasPlatforme");
		// The shop tile prefab is built last, after every atlas it might be shown with.
		sh.prefabItem = ShopTile();
		mm.btnRetourShop = Button("btnRetourShop", shopPanel, menus, "setHOME", "btnBack");
		// dialog, achievement pop-up, fade
		mm.panelDIALOG = Dialog(menus, "yesDIALOG", "closeDIALOG");
		mm.panelAchiev = AchievPopup();
		// The fade sprite has no parent, so it sits at the root outside every panel.
		mm.spriteFade = Sprite("spriteFade", null, "black").gameObject;
	}

	static GameObject Checkbox(string name, GameObject parent, string functionName, string key)
	{
		// A checkbox is a clickable object with a UICheckbox, a translated "label" child, and a
		// UIButtonMessage given only its function name.
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UICheckbox>();
		go.AddComponent<UIButtonMessage>().functionName = functionName;
		Text("label", go, key);
		return go;
	}

	static GameObject Tab(string name, GameObject parent, GameObject target, string functionName)
	{
		// A tab is a caption-less button whose UIButton tweens an "icon" child; the icon's sprite
		// name is the tab's own name, so boutonUpgrades shows sprite "boutonUpgrades".
		GameObject go = Button(name, parent, target, functionName);
		go.AddComponent<UIButton>().tweenTarget = Sprite("icon", go, name).gameObject;
		return go;
	}

	public static GameObject Dialog(GameObject target, string yes, string no)
	{
		// Obj deactivates only the panel itself, and the labels and buttons made after it start
		// active, hence the recursive deactivation at the end.
		GameObject panel = Obj("panelDIALOG", null, false);
		scriptDialog d = panel.AddComponent<scriptDialog>();
		d.letext = Label("text", panel).gameObject;
		// btnOK and btnNo both send the "no" function; only btnYes sends the "yes" one.
		d.btnOK = Button("btnOK", panel, target, no, "ok");
		d.btnYes = Button("btnYes", panel, target, yes, "yes");
		d.btnNo = Button("btnNo", panel, target, no, "no");
		panel.SetActiveRecursively(false);
		return panel;
	}

	public static GameObject AchievPopup()
	{
		GameObject panel = Obj("panelAchiev", null, false);
		// The pop-up starts 1000 units above the origin and, like the dialog, fully deactivated.
		panel.transform.localPosition = new Vector3(0, 1000, 0);
		panel.AddComponent<UIAnchor>();
		AchievViewer v = panel.AddComponent<AchievViewer>();
		v.vignette = Sprite("vignette", panel);
		v.fond = Sprite("fond", panel, "fond_achiev").gameObject;
		v.letext = Label("achievText", panel).gameObject;
		panel.SetActiveRecursively(false);
		return panel;
	}

	static GameObject AchievTile()
	{
		// The achievement tile has no collider, so copies of it are never listed as buttons; it is
		// found by its "itemAchiev" tag.
		GameObject tile = Prefab("tileAchiev");
		tile.tag = "itemAchiev";
		Item_achiev a = tile.AddComponent<Item_achiev>();
		a.titre = Label("titre", tile);
		a.descr = Label("descr", tile);
		a.spriteOk = Sprite("spriteOk", tile, "ok").gameObject;
		a.spriteVignette = Sprite("spriteVignette", tile).gameObject;
		return tile;
	}

	static UIButton LevelTile()
	{
		GameObject tile = Prefab("tileLevel");
		tile.tag = "lvl";
		// The level tile is tagged "lvl", clickable, and sends "loadGameScene" through a
		// UIButtonMessage that is given no target here.
		tile.AddComponent<BoxCollider>();
		UIButton b = tile.AddComponent<UIButton>();
		Item_levels l = tile.AddComponent<Item_levels>();
		l.num = Label("num", tile);
		l.image = Sprite("image", tile).gameObject;
		tile.AddComponent<UIButtonMessage>().functionName = "loadGameScene";
		return b;
	}

	static GameObject ShopTile()
	{
		GameObject tile = Prefab("tileShop");
		tile.tag = "itemShop";
		tile.AddComponent<BoxCollider>();
		Item_shop it = tile.AddComponent<Item_shop>();
		// The tile's background is a UISprite on the tile itself; every other part is a named
		// child.
		it.background = tile.AddComponent<UISprite>();
		tile.AddComponent<UIButtonMessage>().functionName = "setSelect";
		it.labelPrix = Label("labelPrix", tile).gameObject;
		it.petitePiece = Sprite("petitePiece", tile, "piece_3").gameObject;
		it.apercu = Sprite("apercu", tile).gameObject;
		it.spriteSelect = Sprite("spriteSelect", tile, "select").gameObject;
		it.spriteBarre = Obj("spriteBarre", tile);
		// spriteBarre holds a UIFilledSprite rather than a UISprite, laid over the "barre_fond"
		// child.
		it.spriteBarre.AddComponent<UIFilledSprite>();
		it.spriteBarreB = Sprite("spriteBarreB", tile, "barre_fond").gameObject;
		it.spriteOK = Sprite("spriteOK", tile, "ok").gameObject;
		it.labelx2 = Label("labelx2", tile).gameObject;
		// The buy button sends "setBuy" to the tile itself, so each placed copy answers its own
		// buy click.
		it.boutonBuy = Button("boutonBuy", tile, tile, "setBuy");
		it.labelBuy = Text("labelBuy", it.boutonBuy, "buy").gameObject;
		return tile;
	}

	// ---- scene_jeu2 ----

	// The play field is in world units (panels at scale 1 on the origin, the camera showing 1.6 by 2.4
	// to each side); the interface panels are in the kit's pixels.
	static void Game()
	{
		// The game scene makes the same service objects as the menu before its own camera.
		Services();
		GameObject cam = MainCamera();
		// RumbleCam is given the Camera component on the same camera object.
		cam.AddComponent<RumbleCam>().cam = cam.GetComponent<Camera>();
		GameObject manager = Obj("gameManager");
		GameManager gm = manager.AddComponent<GameManager>();
		GameObject fin = Obj("animFinManager");
		AnimFinManager af = fin.AddComponent<AnimFinManager>();

		// play field, back to front
		GameObject game = gm.panelGAME = Obj("panelGAME");
		gm.background = Obj("background", game);
		gm.background.AddComponent<UITexture>();
		gm.atlasBG = new Texture[5];
		// Five background textures named by index plus one, so i=0 gives "bg_1" and i=4 gives
		// "bg_5".
		for (int i = 0; i < 5; i++) gm.atlasBG[i] = new Texture { name = "bg_" + (i + 1) };
		gm.panelG = Obj("panelG", game);
		gm.panelF = Obj("panelF", game);
		gm.panelE = Obj("panelE", game);
		gm.panelDb = Obj("panelDb", game);
		gm.panelD = Obj("panelD", game);
		gm.panelC = Obj("panelC", game);
		gm.panelB = Obj("panelB", game);
		gm.panelA = Obj("panelA", game);
		GameObject touch = Obj("touchSurface", game);
		// The touch surface is on layer 11 and scaled 3.2 by 4.8, the whole 1.6 by 2.4 each side
		// the camera shows; its BoxCollider also makes Program.Show list it as a button.
		touch.layer = 11;
		touch.transform.localScale = new Vector3(3.2f, 4.8f, 1);
		touch.AddComponent<BoxCollider>();
		gm.spriteBlank = FullScreen("spriteBlank", game, "blank");
		gm.spriteBlank2 = FullScreen("spriteBlank2", game, "blank_tempete");
		// The two tutorial arrows sit one world unit left and right of centre, 0.8 below it.
		gm.flecheG = At(Sprite("flecheG", game, "fleche_tuto").gameObject, -1, -0.8f);
		gm.flecheD = At(Sprite("flecheD", game, "fleche_tuto").gameObject, 1, -0.8f);

		// score bar
		GameObject score = gm.panelSCORE = Obj("panelSCORE");
		gm.spriteGrossePiece = Sprite("spriteGrossePiece", score, "piece_3");
		// goPieceDeco is the same object as spriteGrossePiece, placed at (-280, 440) in the kit's
		// pixels.
		gm.goPieceDeco = At(gm.spriteGrossePiece.gameObject, -280, 440);
		gm.labelGold = At(Label("labelGold", score, "0").gameObject, -220, 440);
		gm.goTextLevel = At(Label("goTextLevel", score).gameObject, 0, 440);
		gm.labelDist = At(Label("labelDist", score).gameObject, 200, 440);
		gm.labelMiss = Text("labelMiss", score, "miss");
		// labelMiss starts hidden; the pancarte below is hidden with all its children.
		gm.labelMiss.gameObject.active = false;
		gm.panelStar = At(Obj("panelStar", score), -60, 390);
		GameObject pancarte = gm.panelPancarte = At(Obj("panelPancarte", score), 200, 390);
		Sprite("spritePancarte", pancarte, "pancarte_high_score");
		Text("titleBestDistance", pancarte, "bestDistance");
		gm.labelBestDist = Label("labelBestDist", pancarte);
		pancarte.SetActiveRecursively(false);

		// in-game buttons
		GameObject buttons = gm.panelGAMEBUTTON = Obj("panelGAMEBUTTON");
		gm.goButtonPause = At(Button("goButtonPause", buttons, manager, "setPAUSE", "pause"), 280, 440);
		// The music toggle has no caption; its on/off look is the spriteMusicSon child.
		gm.goButtonSonMusic = At(Button("goButtonSonMusic", buttons, manager, "toggleMusicSon"), 280, 340);
		gm.spriteMusicSon = Sprite("spriteMusicSon", gm.goButtonSonMusic, "btn_volume_on").gameObject;

		// pause
		GameObject pause = gm.panelPAUSE = Obj("panelPAUSE");
		Text("titlePause", pause, "pause");
		Button("btnResume", pause, manager, "setRESUME", "resume");
		Button("btnPauseHome", pause, manager, "setHOME", "home");
		Button("btnMore", pause, manager, "setMore", "btnMoreGames");
		Button("btnRate", pause, manager, "goRate", "rate");
		// Like each panel after it except the fade, the pause panel is built and then fully
		// deactivated.
		pause.SetActiveRecursively(false);

		// win, its stars popping in
		GameObject win = gm.panelWIN = af.panelWin = Obj("panelWIN");
		Text("titleWin", win, "win");
		af.spriteEtoileA = Sprite("spriteEtoileA", win, "star_on");
		af.spriteEtoileB = Sprite("spriteEtoileB", win, "star_on");
		af.spriteEtoileC = Sprite("spriteEtoileC", win, "star_on");
		// The three stars sit 120 pixels apart, the middle one raised 30 above the outer two.
		At(af.spriteEtoileA.gameObject, -120, 100);
		At(af.spriteEtoileB.gameObject, 0, 130);
		At(af.spriteEtoileC.gameObject, 120, 100);
		Button("btnNext", win, manager, "goNext", "next");
		Button("btnWinReplay", win, manager, "goReplay", "replay");
		Button("btnWinHome", win, manager, "setHOME", "home");
		Button("btnWinShop", win, manager, "setSHOP", "btnShop");
		win.SetActiveRecursively(false);

		// game over; the chest screen shows over it the first time on a level
		GameObject over = gm.panelGAMEOVER = Obj("panelGAMEOVER");
		Text("titleGameOver", over, "gameOver");
		// AnimFinManager keeps the game-over buttons, while their clicks go to the game manager.
		af.btnOverReplay = Button("btnOverReplay", over, manager, "goReplay", "replay");
		af.btnOverHome = Button("btnOverHome", over, manager, "setHOME", "home");
		af.btnOverShop = Button("btnOverShop", over, manager, "setSHOP", "btnShop");
		over.SetActiveRecursively(false);

		GameObject coffre = gm.panelCOFFRE = Obj("panelCOFFRE");
		af.blackCoffre = Sprite("blackCoffre", coffre, "black");
		// At returns the GameObject, so GetComponent<UILabel> gets back the label to store.
		af.labelHereIsGift = At(Text("labelHereIsGift", coffre, "hereIsGift").gameObject, 0, 250).GetComponent<UILabel>();
		// The chests sit at x -200, 0 and 200, each sending its own goCoffre function to
		// animFinManager.
		af.coffreA = Chest("coffreA", coffre, fin, "goCoffreA", -200);
		af.coffreB = Chest("coffreB", coffre, fin, "goCoffreB", 0);
		af.coffreC = Chest("coffreC", coffre, fin, "goCoffreC", 200);
		af.effetCoffre = Sprite("effetCoffre", coffre, "effet_coffre");
		af.labelGift = At(Label("labelGift", coffre).gameObject, 0, 150).GetComponent<UILabel>();
		GameObject ok = At(Button("btnOkCoffre", coffre, fin, "goOkCoffre", "ok"), 0, -250);
		// The OK button gets a UIButton, which AnimFinManager keeps rather than the object.
		af.btnOkCoffre = ok.AddComponent<UIButton>();
		coffre.SetActiveRecursively(false);

		// survival result
		GameObject result = gm.panelRESULT = Obj("panelRESULT");
		af.labelResult = Text("labelResult", result, "result").gameObject;
		af.labelNewRecord = Text("labelNewRecord", result, "newRecord").gameObject;
		af.labelGoldSurvival = Label("labelGoldSurvival", result);
		af.labelDistSurvival = Label("labelDistSurvival", result);
		af.labelScoreSurvival = Label("labelScoreSurvival", result);
		af.labelTotalSurvival = Label("labelTotalSurvival", result);
		Button("btnReplaySurvival", result, manager, "goReplaySurvival", "replay");
		Button("btnResultHome", result, manager, "setHOME", "home");
		Button("btnResultShop", result, manager, "setSHOP", "btnShop");
		Button("btnShare", result, manager, "setShare", "btnShare");
		result.SetActiveRecursively(false);

		// The game's dialog sends its answers to the gameManager object.
		gm.panelDIALOG = Dialog(manager, "yesDIALOG", "closeDIALOG");
		gm.panelAchiev = AchievPopup();
		gm.spriteFade = FullScreen("spriteFade", null, "black");
		// FullScreen leaves the fade inactive at alpha 0; this turns the object on again, still
		// transparent.
		gm.spriteFade.active = true;

		// prefabs
		GameObject particule = SpritePrefab("prefabParticule", "flocon_2");
		Particule pa = particule.AddComponent<Particule>();
		pa.sprite = particule.GetComponent<UISprite>();
		af.prefabParticule = particule;
		// The paf prefab is shared by the player, as prefabBoom, and by the paparazzi.
		GameObject paf = SpritePrefab("prefabPaf", "paf");
		paf.AddComponent<Paf>();

		GameObject player = gm.prefabPlayer = SpritePrefab("prefabPlayer", "barreM");
		// The player, decor, bar and cursor prefabs carry the tag the scene's comments say
		// GameManager.init's sweep keeps.
		player.tag = "pasSuppr";
		Player pl = player.AddComponent<Player>();
		// bord is a prefab of its own, not a child of the player prefab.
		pl.bord = SpritePrefab("bord", "bordD_1");
		pl.prefabParticule = particule;
		pl.prefabBoom = paf;

		GameObject dot = gm.prefabDotEffet = Prefab("prefabDotEffet");
		DotEffectText dt = dot.AddComponent<DotEffectText>();
		// The dot effect's label and sprite are children, stored on DotEffectText.
		dt.label = Label("label", dot);
		dt.sprite = Sprite("sprite", dot);

		GameObject animal = gm.prefabAnimal = SpritePrefab("prefabAnimal", "Lion_Idle_1");
		Animal an = animal.AddComponent<Animal>();
		// The animal gets six atlases of its own, apart from any other Atlas call here.
		an.atlasLion = Atlas("atlasLion"); an.atlasPanda = Atlas("atlasPanda"); an.atlasElephant = Atlas("atlasElephant");
		an.atlasPanther = Atlas("atlasPanther"); an.atlasGirafe = Atlas("atlasGirafe"); an.atlasPingouin = Atlas("atlasPingouin");
		an.prefabDotEffet = dot;
		an.prefabEffetMagnet = SpritePrefab("prefabEffetMagnet", "effet_aimant");
		an.prefabEffetMagnet.AddComponent<EffetMagnet>();
		an.prefabEffetShield = SpritePrefab("prefabEffetShield", "effet_bouclier");
		an.prefabEffetShield.AddComponent<EffetShield>();
		an.prefabEffetConfusion = SpritePrefab("prefabEffetConfusion", "effet_confusion");
		an.prefabEffetConfusion.AddComponent<EffetConfusion>();
		an.prefabEffetHurlement = SpritePrefab("prefabEffetHurlement", "onde_hurlement");
		an.prefabEffetHurlement.AddComponent<EffetHurlement>();

		GameObject paparazzi = SpritePrefab("prefabPaparazzi", "paparazzi");
		// The paparazzi prefab is reachable only through the coin's Item component.
		paparazzi.AddComponent<Paparazzi>().prefabPaf = paf;
		gm.prefabPiece = SpritePrefab("prefabPiece", "piece_1");
		gm.prefabPiece.AddComponent<Item>().prefabPaparazzi = paparazzi;

		// Scenery is kept by GameManager.init's sweep, as its decor chains go on across replays;
		// the record sign drops the tag itself.
		UIAtlas atlasOther = Atlas("atlasOther");
		UIAtlas atlasDecor2 = Atlas("atlasDecor2");
		GameObject decor = gm.prefabDecor = SpritePrefab("prefabDecor");
		decor.tag = "pasSuppr";
		Decor de = decor.AddComponent<Decor>();
		de.atlasOther = atlasOther;
		de.atlasDecor2 = atlasDecor2;
		// The text decor has a UILabel on itself and no sprite.
		GameObject decorText = gm.prefabDecorText = Prefab("prefabDecorText");
		decorText.tag = "pasSuppr";
		decorText.AddComponent<UILabel>();
		de = decorText.AddComponent<Decor>();
		de.atlasOther = atlasOther;
		de.atlasDecor2 = atlasDecor2;

		// One warning prefab is shared by Rocher and Prison.
		GameObject attention = SpritePrefab("prefabAttention", "attention");
		attention.AddComponent<scriptAttention>();
		gm.prefabRocher = SpritePrefab("prefabRocher", "rocher");
		gm.prefabRocher.AddComponent<Rocher>().prefabAttention = attention;
		gm.prefabPrison = SpritePrefab("prefabPrison", "prison");
		gm.prefabPrison.AddComponent<Prison>().prefabAttention = attention;
		gm.prefabPlatform = SpritePrefab("prefabPlatform", "plateforme_1");
		gm.prefabPlatform.AddComponent<Platform>();
		gm.prefabFeuille = SpritePrefab("prefabFeuille", "feuille_1");
		gm.prefabFeuille.AddComponent<Feuille>();

		// The barrage prefab has no sprite of its own; its cloud prefab is reachable only through
		// Barrage.
		gm.prefabBarrage = Prefab("prefabBarrage");
		GameObject nuage = SpritePrefab("prefabNuage", "nuage");
		nuage.AddComponent<Nuage>();
		gm.prefabBarrage.AddComponent<Barrage>().prefabNuage = nuage;

		// The bar and its cursor stay on panelA across replays, with the progress object that moves them.
		gm.prefabBarreProgression = SpritePrefab("prefabBarre", "barre_progression");
		gm.prefabBarreProgression.tag = "pasSuppr";
		gm.prefabCurseur = SpritePrefab("prefabCurseur", "curseur");
		gm.prefabCurseur.tag = "pasSuppr";
		gm.prefabProgresseur = Prefab("prefabProgresseur");
		// Progresseur refers to the very bar and cursor prefabs GameManager also holds.
		Progresseur pr = gm.prefabProgresseur.AddComponent<Progresseur>();
		pr.prefabBarre = gm.prefabBarreProgression;
		pr.prefabCurseur = gm.prefabCurseur;

		gm.prefabBarreFin = SpritePrefab("prefabBarreFin", "barre_fin");
		// scriptBarreFin gets the UISprite that SpritePrefab put on the same object.
		gm.prefabBarreFin.AddComponent<scriptBarreFin>().sprite = gm.prefabBarreFin.GetComponent<UISprite>();
		gm.prefabPetiteStar = SpritePrefab("prefabPetiteStar", "petite_etoile_off");
		gm.prefabPetiteStar.AddComponent<EffetStar>();
	}

	// A sprite covering the screen, built hidden: flashes, tints and the fade.
	static GameObject FullScreen(string name, GameObject parent, string spriteName)
	{
		UISprite s = Sprite(name, parent, spriteName);
		// A 3.2 by 4.8 scale covers the ±1.6 by ±2.4 view; alpha 0 and an inactive object keep it
		// unseen until turned on.
		s.transform.localScale = new Vector3(3.2f, 4.8f, 1);
		s.alpha = 0;
		s.gameObject.active = false;
		return s.gameObject;
	}

	// A chest: a button whose tweenTarget carries the chest's sprite.
	static UIButton Chest(string name, GameObject parent, GameObject target, string functionName, float x)
	{
		// A chest is a caption-less button placed at (x, 0) whose tweened sprite child starts as
		// "coffre_lock".
		GameObject go = At(Button(name, parent, target, functionName), x, 0);
		UIButton b = go.AddComponent<UIButton>();
		b.tweenTarget = Sprite("spriteCoffre", go, "coffre_lock").gameObject;
		return b;
	}
}
