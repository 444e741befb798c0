// The scenes of the start, in place of Unity's scene files: each builder makes the game objects of
// one scene out of the game's own scripts and wires their public fields. Textures, clips and the
// skin are blank placeholders named after their role.
using Assets.GalvaTix.scripts;
using Assets.GalvaTix.scripts.gui;
using Assets.GalvaTix.scripts.level;
using UnityEngine;

/// <summary>
/// Builders for every scene the host can load. Each one creates its objects through obj and the
/// small helpers below, then sets the public fields the game's scripts read, in place of a saved
/// scene.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Number of level pieces handed to the generator. Piece 0 gets no wall and pieces 1 to 3 get
	/// one wall each, of filter values 0, 1 and 2, so 4 covers each value the colour buttons set.
	/// </summary>
	public const int PIECES = 4;

	/// <summary>
	/// Runs again on every Boot. The engine keeps builders in a dictionary by level, so each call
	/// replaces the earlier builder for the same number instead of adding a second one.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, intro);
		Engine.RegisterScene(Constants.SCENE_MENU, menu);
		// The three game scenes share one builder. The level number it is given picks the
		// game-over screen and, for the tutorial, adds the tutorial wall and checkpoints.
		Engine.RegisterScene(Constants.SCENE_TUTORIAL, () => game(Constants.SCENE_TUTORIAL));
		Engine.RegisterScene(Constants.SCENE_GAME, () => game(Constants.SCENE_GAME));
		Engine.RegisterScene(Constants.SCENE_DAILY, () => game(Constants.SCENE_DAILY));
	}

	/// <summary>
	/// With no parent the object is a root, and the engine's level load destroys root objects that
	/// are not kept. Children are placed by localPosition relative to their parent, always at z 0.
	/// </summary>
	private static GameObject obj(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent != null ? parent.transform : null;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Gives each button a fresh 0.2 second "click" clip. A null texture leaves buttonTex null, as
	/// for the HighscoreScreen and PauseScreen built with a 0, 0, 1, 1 rect.
	/// </summary>
	private static T button<T>(string name, float x, float y, float w, float h, string texture) where T : Button
	{
		T b = obj(name).AddComponent<T>();
		b.me = new Rect(x, y, w, h);
		b.useRelative = true;
		b.buttonTex = texture != null ? new Texture(texture) : null;
		b.sound = new AudioClip("click", 0.2f);
		return b;
	}

	/// <summary>
	/// Each frame the engine adds the text of every enabled GUIText on an active object to the
	/// screen text, so a value set here shows in the host's output; an empty value is not recorded.
	/// </summary>
	private static GUIText text(GameObject g, string value)
	{
		GUIText t = g.AddComponent<GUIText>();
		t.text = value;
		return t;
	}

	/// <summary>
	/// Builds a new array on each call, so the menu's two trophy screens and the daily game-over
	/// screen hold separate arrays, always in the order gold, silver, bronze, none.
	/// </summary>
	private static Texture[] trophies()
	{
		return new Texture[] { new Texture("trophy_gold"), new Texture("trophy_silver"), new Texture("trophy_bronze"), new Texture("trophy_none") };
	}

	// In every scene, as a scene that is started alone needs them; the copies that find one kept
	// from an earlier scene remove themselves.
	private static void common()
	{
		obj("BlendPlane").AddComponent<BlendPlane>().plane = new Texture("blend");
		GUISkin skin = new GUISkin();
		skin.name = "skin";
		skin.customStyles = new GUIStyle[] { new GUIStyle { fontSize = 24 } };
		obj("SkinProvider").AddComponent<SkinProvider>().skinPreset = skin;
		obj("ScreenHelper").AddComponent<ScreenHelper>();
	}

	/// <summary>
	/// These are the names the host's tap, hold and release commands pass to Input; for example,
	/// "tap Jump" presses the name stored in buttonJump for one frame.
	/// </summary>
	private static InputController input()
	{
		InputController c = obj("InputController").AddComponent<InputController>();
		c.buttonJump = "Jump";
		c.buttonRed = "Red";
		c.buttonGreen = "Green";
		c.buttonBlue = "Blue";
		c.buttonAbort = "Abort";
		return c;
	}

	private static void intro()
	{
		common();
		obj("Intro").AddComponent<IntroState>();
		GameObject vocals = obj("Vocals");
		vocals.AddComponent<AudioSource>().clip = new AudioClip("vocals", 4);
		vocals.AddComponent<ClementineVocals>();
		GameObject music = obj("Music");
		// The looping part is built first so the six-second intro part can point its loopSource at
		// it; both hang under the one "Music" object.
		BackgroundMusic loop = obj("MusicLoop", 0, 0, music).AddComponent<BackgroundMusic>();
		loop.audio.clip = new AudioClip("music_loop", 30);
		loop.audio.loop = true;
		BackgroundMusic first = obj("MusicIntro", 0, 0, music).AddComponent<BackgroundMusic>();
		first.audio.clip = new AudioClip("music_intro", 6);
		first.loopSource = loop;
	}

	private static void menu()
	{
		input();
		MainMenuState state = obj("MainMenu").AddComponent<MainMenuState>();
		common();
		obj("Backdrop").AddComponent<MainMenuScroller>().speed = 2;

		// The casts further down pick these buttons by index 0, 1 and 2, so this order must match
		// them. All four screens below disable this same array.
		Button[] menuButtons = new Button[] {
			button<SettingsButton>("SettingsButton", 0.05f, 0.05f, 0.2f, 0.15f, "button_settings"),
			button<HighscoreButton>("HighscoreButton", 0.3f, 0.05f, 0.2f, 0.15f, "button_highscores"),
			button<GameSelectButton>("GameSelectButton", 0.55f, 0.05f, 0.2f, 0.15f, "button_play"),
			button<ExitGameButton>("ExitGameButton", 0.85f, 0.85f, 0.1f, 0.1f, "button_exit")
		};

		SettingsScreen settings = obj("SettingsScreen").AddComponent<SettingsScreen>();
		ApplySettingsButton apply = button<ApplySettingsButton>("ApplyButton", 0.55f, 0.05f, 0.2f, 0.15f, "button_apply");
		CancelSettingsButton cancel = button<CancelSettingsButton>("CancelButton", 0.25f, 0.05f, 0.2f, 0.15f, "button_cancel");
		apply.settingsScreen = cancel.settingsScreen = settings;
		ToggleSettingButton submission = toggle("SubmissionToggle", 0.1f, ToggleSettingButton.Setting.SUBMISSION, "Submit scores");
		ToggleSettingButton vibration = toggle("VibrationToggle", 0.55f, ToggleSettingButton.Setting.VIBRATION, "Vibration");
		settings.buttonsToDisable = menuButtons;
		settings.buttonsToEnable = new Button[] { apply, cancel, submission, vibration };

		// Built through button, so the highscore screen is itself a Button covering the whole 0,
		// 0, 1, 1 rect with no texture.
		HighscoreScreen scores = button<HighscoreScreen>("HighscoreScreen", 0, 0, 1, 1, null);
		CancelHighscoresButton closeScores = button<CancelHighscoresButton>("CloseHighscores", 0.8f, 0.85f, 0.15f, 0.12f, "button_cancel");
		closeScores.highscoreScreen = scores;
		scores.buttonsToDisable = menuButtons;
		scores.buttonsToEnable = new Button[] { closeScores };
		scores.notifyOnScroll = closeScores;

		GameSelectScreen select = obj("GameSelectScreen").AddComponent<GameSelectScreen>();
		select.trophies = trophies();
		select.buttonsToDisable = menuButtons;
		// label puts a GUIText on each button's own object, so Play, Daily and Tutorial show in
		// the screen text while those objects are active.
		select.buttonsToEnable = new Button[] {
			label(button<PlayButton>("PlayButton", 0.1f, 0.4f, 0.25f, 0.25f, "button_play"), "Play"),
			label(button<PlayDailyButton>("PlayDailyButton", 0.4f, 0.4f, 0.25f, 0.25f, "trophy_none"), "Daily"),
			label(button<PlayTutButton>("PlayTutButton", 0.7f, 0.4f, 0.25f, 0.25f, "button_tutorial"), "Tutorial")
		};

		TrophyScreen trophy = obj("TrophyScreen").AddComponent<TrophyScreen>();
		CancelTrophyButton closeTrophy = button<CancelTrophyButton>("CloseTrophy", 0.8f, 0.85f, 0.15f, 0.12f, "button_cancel");
		closeTrophy.trophyScreen = trophy;
		trophy.trophies = trophies();
		trophy.trophyPosition = new Rect(0.35f, 0.3f, 0.3f, 0.4f);
		trophy.sound = new AudioClip("trophy_fanfare", 2);
		trophy.buttonsToDisable = menuButtons;
		trophy.buttonsToEnable = new Button[] { closeTrophy };

		((SettingsButton)menuButtons[0]).settingsScreen = settings;
		((HighscoreButton)menuButtons[1]).highscoreScreen = scores;
		((GameSelectButton)menuButtons[2]).gameSelectScreen = select;
		// Each of the four screens gets its own "screen_backdrop" GUITexture on its own object.
		foreach (Behaviour screen in new Behaviour[] { settings, scores, select, trophy })
			screen.gameObject.AddComponent<GUITexture>().texture = new Texture("screen_backdrop");
		state.settingsScreen = settings;
		state.scoreScreen = scores;
		state.gameSelectScreen = select;
		state.trophyScreen = trophy;

		ScoreViewer viewer = obj("ScoreViewer").AddComponent<ScoreViewer>();
		viewer.guiTitle = text(obj("Title", 0, 0, viewer.gameObject), string.Empty);
		viewer.playerText = text(obj("You", 0, 0, viewer.gameObject), string.Empty);
		// Five rows sit at local y 0, -1, -2, -3 and -4 below the viewer. Each row gets three
		// child cells, each with a GuiTextScaler whose guiText is set to font size 20.
		viewer.guiScores = new GuiScore[5];
		for (int i = 0; i < 5; i++) {
			viewer.guiScores[i] = obj("Row" + (i + 1), 0, -i, viewer.gameObject).AddComponent<GuiScore>();
			foreach (string cell in new string[] { "arank", "bname", "cpoints" })
				obj(cell, 0, 0, viewer.guiScores[i].gameObject).AddComponent<GuiTextScaler>().guiText.fontSize = 20;
		}
		obj("DebugText").AddComponent<DebugGuiText>().gameObject.AddComponent<GUIText>();
	}

	/// <summary>
	/// Returns the button it was given, so it can be used inline inside the array initialisers
	/// above.
	/// </summary>
	private static T label<T>(T b, string value) where T : Button
	{
		text(b.gameObject, value);
		return b;
	}

	private static ToggleSettingButton toggle(string name, float x, ToggleSettingButton.Setting setting, string value)
	{
		// Every toggle sits at y 0.35 with a 0.35 by 0.1 rect and starts with the checked texture
		// as buttonTex; the two checkbox textures are set apart from it.
		ToggleSettingButton t = label(button<ToggleSettingButton>(name, x, 0.35f, 0.35f, 0.1f, "checkbox_on"), value);
		t.toToggle = setting;
		t.checkboxCheckedTex = new Texture("checkbox_on");
		t.checkboxUncheckedTex = new Texture("checkbox_off");
		return t;
	}

	private static BoxCollider2D box(GameObject g, float w, float h)
	{
		// Reuses a collider already on the object, so a second call resizes it rather than adding
		// another.
		BoxCollider2D b = g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		return b;
	}

	// A wall of a colour standing on the ground, three high, passable while the filter is its colour.
	private static void wall(string name, float x, ColorSwitcher.Filter color, GameObject parent)
	{
		// Centred at y 1 with height 3, the box spans -0.5 to 2.5. Its bottom therefore meets the
		// top of the ground boxes, which are centred at -0.75 and 0.5 high.
		GameObject w = obj(name, x, 1, parent);
		w.AddComponent<SpriteRenderer>();
		box(w, 1, 3);
		w.AddComponent<Switchable>().myColor = color;
	}

	/// <summary>
	/// Builds one of the three game scenes. Each gets the runner, camera, backgrounds, generator,
	/// pieces, buttons and a game-over screen; the level only picks the screen class and the
	/// tutorial extras.
	/// </summary>
	private static void game(int level)
	{
		common();
		input();
		obj("Resetter").AddComponent<Resetter>();
		obj("ColorSwitcher").AddComponent<ColorSwitcher>();
		obj("GameState").AddComponent<GameState>();

		GameObject runner = obj("Player");
		runner.layer = LayerMask.NameToLayer("player");
		runner.AddComponent<Rigidbody2D>();
		box(runner, 1, 1);
		runner.AddComponent<AudioSource>();
		runner.AddComponent<MeshRenderer>().material = new Material("runner_run");
		SpriteSheet sheet = runner.AddComponent<SpriteSheet>();
		// Run and jump both use 4 tiles per row. runMat is the very material on the renderer,
		// while jumpMat is a separate one.
		sheet._uvTieX = sheet._uvJumpTie = 4;
		sheet._jumpFramePause = 2;
		sheet.runMat = runner.GetComponent<MeshRenderer>().material;
		sheet.jumpMat = new Material("runner_jump");
		Player player = runner.AddComponent<Player>();
		player.punch = new AudioClip("punch", 0.5f);
		player.dirt = new AudioClip("dirt", 1);
		// The particle object is a root object at y -50, not a child of the runner.
		player.jump = obj("JumpParticles", 0, -50).AddComponent<ParticleSystem>();
		// A child one unit above the runner. Its "POW!" GUIText enters the screen text on every
		// frame the object is active and the text enabled.
		GameObject pow = obj("POW!", 0, 1, runner);
		pow.AddComponent<AudioSource>();
		text(pow, "POW!");

		// The "MainCamera" tag lets Camera.main find this camera, which starts at x 7, y 1.
		GameObject cam = obj("Main Camera", 7, 1);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraMovement>().target = runner.transform;

		BackgroundManager backgrounds = obj("Backgrounds", 0, 2).AddComponent<BackgroundManager>();
		backgrounds.loadedPlanes = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Three planes at local x 0, 20 and 40, under the Backgrounds object at y 2.
			backgrounds.loadedPlanes[i] = obj("BackgroundPlane" + i, 20 * i, 0, backgrounds.gameObject);
			backgrounds.loadedPlanes[i].AddComponent<SpriteRenderer>();
			backgrounds.loadedPlanes[i].AddComponent<SwitchableBackground>();
		}
		GameObject shader = obj("FilterShader");
		shader.AddComponent<MeshRenderer>().material = new Material("filter_shader");
		shader.AddComponent<SwitchableShader>();
		obj("Filter").AddComponent<RotatingFilter>().sound = new AudioClip("filter_switch", 0.3f);
		obj("RunScore").AddComponent<GuiRunScore>();

		// The start platform reaches to where the generator lays its first piece.
		GameObject ground = obj("StartGround", 1.5f, -0.75f);
		ground.tag = "Ground";
		// Centred at x 1.5 and 18 wide, the start ground spans x -7.5 to 10.5, with its top at y
		// -0.5, the same height as the pieces' floors.
		box(ground, 18, 0.5f);
		LevelGenerator generator = obj("LevelGenerator", 6, 0).AddComponent<LevelGenerator>();
		box(generator.gameObject, 1, 10);
		generator.differentElements = new LevelElement[PIECES];
		for (int i = 0; i < PIECES; i++) {
			// Templates are parked far to the left, at x -1000, -1100, -1200 and -1300, away from
			// the play area and from each other.
			LevelElement piece = obj("Piece" + i, -1000 - 100 * i, 0).AddComponent<LevelElement>();
			piece.startElement = obj("Start", 0, 6, piece.gameObject);
			// Start and End are 20 apart at local y 6, matching the floor, which is centred at 10
			// and 20 wide and so spans local x 0 to 20.
			piece.endElement = obj("End", 20, 6, piece.gameObject);
			box(piece.startElement, 0.1f, 0.1f);
			box(piece.endElement, 0.1f, 0.1f);
			GameObject floor = obj("Ground", 10, -0.75f, piece.gameObject);
			floor.tag = "Ground";
			box(floor, 20, 0.5f);
			// Piece i gets a wall at local x 12 of filter value i - 1; for example, piece 1 gets
			// value 0 and piece 3 value 2.
			if (i > 0) wall("Wall", 12, (ColorSwitcher.Filter)(i - 1), piece.gameObject);
			generator.differentElements[i] = piece;
		}

		GameObject over = obj("GameOver");
		GameOverScreen screen;
		// Daily gets trophies and a trophy rect, the tutorial its own screen class, and every
		// other level the weekly screen. The base-typed variable lets replay and quit be wired the
		// same way for all three.
		if (level == Constants.SCENE_DAILY) {
			DailyGameOverScreen daily = over.AddComponent<DailyGameOverScreen>();
			daily.trophies = trophies();
			daily.trophyPosition = new Rect(0.4f, 0.55f, 0.2f, 0.3f);
			screen = daily;
		} else if (level == Constants.SCENE_TUTORIAL) {
			screen = over.AddComponent<TutorialGameOverScreen>();
		} else {
			screen = over.AddComponent<WeeklyGameOverScreen>();
		}
		screen.blendPlane = obj("GameOverBackdrop").AddComponent<MeshRenderer>();
		// Replay and quit each carry an offline texture besides the usual one, and both point at
		// the one game-over screen.
		ReplayButton replay = button<ReplayButton>("ReplayButton", 0.55f, 0.1f, 0.2f, 0.15f, "button_replay");
		replay.buttonTexNoConnection = new Texture("button_replay_offline");
		replay.gameOverScreen = screen;
		QuitButton quit = button<QuitButton>("QuitButton", 0.25f, 0.1f, 0.2f, 0.15f, "button_quit");
		quit.buttonTexNoConnection = new Texture("button_quit_offline");
		quit.gameOverScreen = screen;

		button<PauseScreen>("PauseScreen", 0, 0, 1, 1, null);
		button<JumpButton>("JumpButton", 0, 0, 0.3f, 0.4f, "button_jump");
		string[] colors = { "button_red", "button_green", "button_blue" };
		for (int i = 0; i < 3; i++)
			button<ColorButton>("ColorButton" + i, 0.7f + 0.1f * i, 0, 0.1f, 0.2f, colors[i]).myCol = (ColorSwitcher.Filter)i;

		if (level == Constants.SCENE_TUTORIAL) {
			// The cast holds because the same level test above made the screen a
			// TutorialGameOverScreen.
			TutorialGameOverScreen tutorial = (TutorialGameOverScreen)screen;
			tutorial.replayButton = replay;
			tutorial.playButtonTex = new Texture("button_play");
			// The tutorial's own wall: green, so the runner must switch to pass it.
			wall("TutorialWall", 8, ColorSwitcher.Filter.GREEN, null);
			// The checkpoint at x 2 lies before the wall at x 8 and the finisher at x 9.5 lies
			// after it. Each is a 0.5 by 10 collider; box returns the collider, so gameObject
			// reaches the object for AddComponent.
			box(obj("Checkpoint", 2, 0), 0.5f, 10).gameObject.AddComponent<TutorialCheckpoint>().tutorialGameOverScreen = tutorial;
			TutorialCheckpoint finish = box(obj("Finisher", 9.5f, 0), 0.5f, 10).gameObject.AddComponent<TutorialCheckpoint>();
			finish.gameObject.AddComponent<AudioSource>();
			// Only the finisher gets an audio source and a clip.
			finish.finisher = true;
			finish.finishClip = new AudioClip("finish", 2);
			finish.tutorialGameOverScreen = tutorial;
		}
	}
}
