/*
 * Runs the pre-battle deployment screen. Start uses StageNumber.stageNumber to pick the stage's
 * background texture, default player units, placement area and starting money, and keeps the
 * background, units and camera alive across scene loads. OnGUI draws a left-third menu with a ship
 * tab and a fortress tab. Its buttons unlock by the cleared-stage count from PlayerPrefs, and
 * choosing one stores a prefab and its price. Update turns a left click outside the menu into
 * generateUnit, which raycasts onto a PlayerArea collider, charges money and passes the prefab to
 * PlayerGenerator. Clear restores the starting sum, Back tears the kept objects down, and Start
 * loads TacticsScene.
 */
using UnityEngine;

public class StrategyManager: MonoBehaviour {	
	public GameObject playerUnitManager;	// プレイヤーユニットマネージャー
	public GameObject standardShip; 		// 人型標準
	public GameObject offensiveShip;		// 人型攻撃的
	public GameObject defensiveShip;		// 人型防御的
	public GameObject speedyShip;			// 人型素早い
	public GameObject cheapShip;			// 人型格安
	public GameObject meleeShip;			// 人型格闘
	public GameObject wideShip;				// 人型広域
	public GameObject longShip;				// 人型射程アップ
	public GameObject shortShip;			// 人型射程ダウン
	public GameObject standardFortress;		// 要塞標準
	public GameObject offensiveFortress;	// 要塞攻撃的
	public GameObject defensiveFortress;	// 要塞防御的
	public GameObject cheapFortress;		// 要塞格安
	public GameObject longFortress;			// 要塞射程アップ
	public GameObject shortFortress;		// 要塞射程ダウン
	public GameObject supplyFortress;		// 要塞補給
	public GameObject assemblyFortress;		// 要塞集合
	public GameObject[] playerDefaultPlacement; // プレイヤーユニットデフォルト配置
	public GameObject[] placementArea;			// 配置可能範囲
	public Texture[] universeTexture; // 宇宙テクスチャ
	public Texture selectedTexture; // 選択テクスチャ
	public Texture moneyTexture; // 金銭テクスチャ
	public Texture startTexture; // 開始テクスチャ
	public Texture clearTexture; // クリアテクスチャ
	public Texture backTexture; // 戻るテクスチャ
	public Texture warshipTexture; // 戦艦テクスチャ
	public Texture warshipSelectedTexture; // 戦艦選択テクスチャ
	public Texture fortressTexture; // 要塞テクスチャ
	public Texture fortressSelectedTexture; // 要塞選択テクスチャ
	public Texture standardTexture; // 標準テクスチャ
	public Texture offensiveTexture; // 攻撃的テクスチャ
	public Texture defensiveTexture; // 防御的テクスチャ
	public Texture speedyTexture; // 速いテクスチャ
	public Texture cheapTexture; // 安いテクスチャ
	public Texture meleeTexture; // 格闘テクスチャ
	public Texture wideTexture; // 広域テクスチャ
	public Texture longTexture; // 長距離テクスチャ
	public Texture shortTexture; // 短距離テクスチャ
	public Texture supplyTexture; // 補給テクスチャ
	public Texture assemblyTexture; // 集合テクスチャ
	private GUIStyle moneyLabelStyle;
	private GUIStyle costLabelStyle;
	private float tabWidth;
	private float tabHeight;
	private float buttonWidth;
	private float buttonHeight;
	/// <summary>
	/// A value of 1 shows the ship tab and 2 the fortress tab; any other value draws neither set of
	/// unit buttons.
	/// </summary>
	private int tabType = 1;
	/// <summary>
	/// Holds the prefab of the last menu choice. The tab buttons reset only the highlight, so this
	/// stays set after a tab switch and the last choice can still be placed.
	/// </summary>
	private GameObject selectedUnit;
	private int selectedUnitCost;
	/// <summary>
	/// Column and row of the highlighted menu cell; -1 means none, which puts the highlight rect at
	/// negative coordinates outside the menu group.
	/// </summary>
	private int selectedX = -1;
	private int selectedY = -1;
	private int money;
	/// <summary>
	/// Starting money for the stage, kept so Clear and Back can restore it and so the Start button
	/// can tell whether anything has been bought.
	/// </summary>
	private int defaultMoney;
	private int clearedStage;
	private Vector3 clickPosition;
	/// <summary>
	/// Prices that generateUnit deducts per placed unit; OnGUI also prints each one on its button
	/// as a cost label.
	/// </summary>
	private int SHIP_STANDARD_COST = 30;
	private int SHIP_OFFENSIVE_COST = 50;
	private int SHIP_DEFENSIVE_COST = 50;
	private int SHIP_SPEEDY_COST = 40;
	private int SHIP_CHEAP_COST = 10;
	private int SHIP_MELEE_COST = 70;
	private int SHIP_WIDE_COST = 60;
	private int SHIP_LONG_COST = 100;
	private int SHIP_SHORT_COST = 60;
	private int FORTRESS_STANDARD_COST = 120;
	private int FORTRESS_OFFENSIVE_COST = 170;
	private int FORTRESS_DEFENSIVE_COST = 200;
	private int FORTRESS_CHEAP_COST = 80;
	private int FORTRESS_LONG_COST = 300;
	private int FORTRESS_SHORT_COST = 180;
	private int FORTRESS_SUPPLY_COST = 300;
	private int FORTRESS_ASSEMBLY_COST = 350;
	/// <summary>
	/// Starting money per stage number, picked by the switch in Start; stage 1 starts with 150 and
	/// stage 15 with 1500.
	/// </summary>
	private int STAGE_MONEY1 = 150;
	private int STAGE_MONEY2 = 200;
	private int STAGE_MONEY3 = 200;
	private int STAGE_MONEY4 = 200;
	private int STAGE_MONEY5 = 300;
	private int STAGE_MONEY6 = 350;
	private int STAGE_MONEY7 = 350;
	private int STAGE_MONEY8 = 400;
	private int STAGE_MONEY9 = 450;
	private int STAGE_MONEY10 = 500;
	private int STAGE_MONEY11 = 600;
	private int STAGE_MONEY12 = 700;
	private int STAGE_MONEY13 = 800;
	private int STAGE_MONEY14 = 1000;
	private int STAGE_MONEY15 = 1500;
		
	private void Start() {
		// PlayerPrefs.GetInt returns 0 when the key is absent, so a fresh save offers only the
		// standard ship and an empty fortress tab.
		clearedStage = PlayerPrefs.GetInt("ClearedStage");		
		// Screen.width is an int, so these divisions truncate. At 1280×720: tabWidth = 1280/3/2 =
		// 213, buttonWidth = 426/3 = 142, tabHeight = 72 and buttonHeight = (720 - 72)/4 = 162,
		// giving four rows below the tabs.
		tabWidth = Screen.width / 3 / 2;
		tabHeight = Screen.height / 10;
		buttonWidth = Screen.width / 3 / 3;
		buttonHeight = (Screen.height - tabHeight) / 4.0f;
		moneyLabelStyle = new GUIStyle();
		moneyLabelStyle.normal.textColor = Color.yellow;
		moneyLabelStyle.fontSize = Screen.width / 10;
		costLabelStyle = new GUIStyle();
		costLabelStyle.normal.textColor = Color.yellow;
		// Cost text is a fifth of a button's height, e.g. (int)(162 / 5) = 32 pixels.
		costLabelStyle.fontSize = (int)(buttonHeight / 5);
		
		// The background is an existing scene object found by name; a null entry in
		// universeTexture leaves its current texture in place.
		GameObject backGround = GameObject.Find("BackgroundPrefab");
		Debug.Log("universeTexture [StageNumber.stageNumber] : " + universeTexture[StageNumber.stageNumber]);
		if(universeTexture[StageNumber.stageNumber] != null) {
			backGround.renderer.material.mainTexture = universeTexture[StageNumber.stageNumber];
			Debug.Log("設定された背景生成");
		}
		
		Debug.Log("playerDefaultPlacement [StageNumber.stageNumber]" + playerDefaultPlacement[StageNumber.stageNumber]);
		Debug.Log("placementArea [StageNumber.stageNumber]" + placementArea[StageNumber.stageNumber]);
		GameObject defaultPrefab; // デフォルト配置用インスタンス
		// Stage slots left empty in the inspector fall back to element 0, so only stages that
		// differ need their own prefab.
		if(playerDefaultPlacement[StageNumber.stageNumber] == null) {
			// ステージ配置がなければ0番のデフォルト配置をとってくる
			defaultPrefab = Instantiate(playerDefaultPlacement[0]) as GameObject;
			Debug.Log("デフォルト配置でプレイヤーユニット生成");
		} else {
			defaultPrefab = Instantiate(playerDefaultPlacement[StageNumber.stageNumber]) as GameObject;
			Debug.Log("設定配置でプレイヤーユニット生成");
		}
		if(placementArea[StageNumber.stageNumber] == null) {
			// ステージ配置エリアがなければ0番のデフォルト配置をとってくる
			Instantiate(placementArea[0]);
			Debug.Log("デフォルト配置でプレイヤーエリア生成");
		} else {
			Instantiate(placementArea[StageNumber.stageNumber]);
			Debug.Log("設定配置でプレイヤーエリア生成");
		}
		
		// 最初の所持金の設定
		switch(StageNumber.stageNumber) {
		case 1:
			money = STAGE_MONEY1;
			break;
		case 2:
			money = STAGE_MONEY2;
			break;
		case 3:
			money = STAGE_MONEY3;
			break;
		case 4:
			money = STAGE_MONEY4;
			break;
		case 5:
			money = STAGE_MONEY5;
			break;
		case 6:
			money = STAGE_MONEY6;
			break;
		case 7:
			money = STAGE_MONEY7;
			break;
		case 8:
			money = STAGE_MONEY8;
			break;
		case 9:
			money = STAGE_MONEY9;
			break;
		case 10:
			money = STAGE_MONEY10;
			break;
		case 11:
			money = STAGE_MONEY11;
			break;
		case 12:
			money = STAGE_MONEY12;
			break;
		case 13:
			money = STAGE_MONEY13;
			break;
		case 14:
			money = STAGE_MONEY14;
			break;
		case 15:
			money = STAGE_MONEY15;
			break;
		default:
			break;
		}
		
		// 各オブジェクトをずっと保持するようにする
		DontDestroyOnLoad(backGround);
		DontDestroyOnLoad(defaultPrefab);
		DontDestroyOnLoad(GameObject.Find("MainCameraPrefab"));
		
		// あとで使うので元の所持金を保存しておく
		defaultMoney = money;
	}
		
	private void Update() {
		// Only clicks right of the left-third menu place a unit; the Clear, Back and Start buttons
		// lie there too, so a click on one of them with a unit selected may also place it.
		if(Input.GetMouseButtonDown(0) && selectedUnit != null) {
			clickPosition = Input.mousePosition;
			// Screen.width / 3 uses integer division, the same menu width as the GUI group in
			// OnGUI, so a click counts as "outside the menu" by the same boundary the menu is
			// drawn with.
			if(clickPosition.x > Screen.width / 3) { // メニュー部分ではない
				// 選択中のユニットがあるなら
				// 生成
				generateUnit();
			}
		} else if(Input.GetMouseButtonDown(1)) {
		}
	}
		
	private void OnGUI() {		
		// Each button has an empty label and is then covered by DrawTexture on the same rect, so
		// the texture is what shows while the button still takes the click.
		if(GUI.Button(new Rect(Screen.width - Screen.width / 5.0f, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), string.Empty)) {
			// お金が使われてたらGOできます
			if(defaultMoney > money) {
				Application.LoadLevel("TacticsScene");
			}
		}
		GUI.DrawTexture(new Rect(Screen.width - Screen.width / 5.0f, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), startTexture);
		
		
		// Clear sets money back to the starting sum rather than adding up refunds, paired with
		// PlayerGenerator.deleteAllUnit on the same click.
		if(GUI.Button(new Rect(Screen.width / 3, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), string.Empty)) {
			// 所持金をデフォルトに戻して、配置を全破壊
			money = defaultMoney;
			playerUnitManager.GetComponent<PlayerGenerator>().deleteAllUnit();
		}
		GUI.DrawTexture(new Rect(Screen.width / 3, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), clearTexture);
		
		
		if(GUI.Button (new Rect(Screen.width / 3 + Screen.width / 4.25f, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), string.Empty)) {
			// 所持金をリセット
			money = defaultMoney;
			playerUnitManager.GetComponent<PlayerGenerator>().deleteAllUnit();			
			
			// Start kept the background, camera and default placement alive across loads, so they
			// are destroyed by name before StageScene loads. Unity names an instance after its
			// prefab plus "(Clone)", so both the fallback name and the stage-numbered name are
			// tried.
			Destroy(GameObject.Find("PlayerUnitManager"));
			Destroy(GameObject.Find("BackgroundPrefab"));
			Destroy(GameObject.Find("MainCameraPrefab"));
			Destroy(GameObject.Find("PlayerDefaultPlacement(Clone)"));
			Destroy(GameObject.Find("PlayerDefaultPlacement" + StageNumber.stageNumber + "(Clone)"));
			
			Application.LoadLevel("StageScene");
		}
		GUI.DrawTexture(new Rect(Screen.width / 3 + Screen.width / 4.25f, Screen.height - Screen.height / 8.0f, Screen.width / 5.0f, Screen.height / 8.0f), backTexture);
		
		// 所持金表示
		GUI.DrawTexture(new Rect(Screen.width - Screen.width / 3.0f, 0, Screen.width / 3.0f / 3.0f, Screen.height / 5.0f), moneyTexture);
		// Prefixing string.Empty turns the int money into label text.
		GUI.Label(new Rect(Screen.width - Screen.width / 3.0f + Screen.width / 3.0f / 3.0f, Screen.height / 100.0f, 0, 0), string.Empty + money, moneyLabelStyle);
		
		// メニューの設定
		GUI.BeginGroup(new Rect(0, 0, Screen.width / 3, Screen.height));
		GUI.Box(new Rect(0, 0, Screen.width / 3, Screen.height), string.Empty);
		// Uses the same rect arithmetic as the unit buttons, with rows offset by tabHeight so row
		// 0 starts just under the tabs.
		GUI.DrawTexture(new Rect(buttonWidth * selectedX, buttonHeight * selectedY + tabHeight, buttonWidth, buttonHeight), selectedTexture);
		// Cells are laid out in a 3-column grid; setSelectedButton takes the column then the
		// row, matching the rect arithmetic.
		if(tabType == 1) {		
			// 戦艦
			if(GUI.Button(new Rect (0, 0, tabWidth, tabHeight), warshipTexture)) {
				tabType = 1;
				setSelectedButton(-1, -1);
			}
			if(GUI.Button(new Rect (tabWidth, 0, tabWidth, tabHeight), fortressSelectedTexture)) {
				tabType = 2;
				setSelectedButton(-1, -1);
			}
			if(GUI.Button(new Rect (buttonWidth * 0, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), standardTexture)) {
				selectedUnit = standardShip;
				setSelectedButton(0, 0);
				selectedUnitCost = SHIP_STANDARD_COST;
			}
			// The cost label sits at the button's top edge, shifted right by a fifth of a button
			// width, e.g. 142 / 5 = 28.4 pixels at 1280 wide.
			GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + SHIP_STANDARD_COST, costLabelStyle);			
			// The ship tab always offers the standard ship. The others unlock by clearedStage:
			// cheap from 1, offensive and defensive from 4, speedy and melee from 6, wide from 9,
			// long and short from 10.
			if(clearedStage >= 4) {
				if(GUI.Button (new Rect(buttonWidth * 1, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), offensiveTexture)) {
					selectedUnit = offensiveShip;
					setSelectedButton(1, 0);
					selectedUnitCost = SHIP_OFFENSIVE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + SHIP_OFFENSIVE_COST, costLabelStyle);
				if(GUI.Button(new Rect (buttonWidth * 2, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), defensiveTexture)) {
					selectedUnit = defensiveShip;
					setSelectedButton(2, 0);
					selectedUnitCost = SHIP_DEFENSIVE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 2 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + SHIP_DEFENSIVE_COST, costLabelStyle);
			}
			if(clearedStage >= 6) {
				if(GUI.Button (new Rect(buttonWidth * 0, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), speedyTexture)) {
					selectedUnit = speedyShip;
					setSelectedButton(0, 1);
					selectedUnitCost = SHIP_SPEEDY_COST;
				}
				GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + SHIP_SPEEDY_COST, costLabelStyle);
			} if(clearedStage >= 1) { // ステージ１でクリアしていたら
				if (GUI.Button(new Rect(buttonWidth * 1, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), cheapTexture)) {
					selectedUnit = cheapShip;
					setSelectedButton(1, 1);
					selectedUnitCost = SHIP_CHEAP_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + SHIP_CHEAP_COST, costLabelStyle);
			}
			if(clearedStage >= 6) {
				if(GUI.Button (new Rect(buttonWidth * 2, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), meleeTexture)) {
					selectedUnit = meleeShip;
					setSelectedButton(2, 1);
					selectedUnitCost = SHIP_MELEE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 2 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + SHIP_MELEE_COST, costLabelStyle);
			}
			if(clearedStage >= 9) {
				if(GUI.Button (new Rect(buttonWidth * 0, buttonHeight * 2 + tabHeight, buttonWidth, buttonHeight), wideTexture)) {
					selectedUnit = wideShip;
					setSelectedButton(0, 2);
					selectedUnitCost = SHIP_WIDE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 2 + tabHeight, 0, 0), "￥" + SHIP_WIDE_COST, costLabelStyle);
			}
			if(clearedStage >= 10) {
				if(GUI.Button (new Rect(buttonWidth * 1, buttonHeight * 2 + tabHeight, buttonWidth, buttonHeight), longTexture)) {
					selectedUnit = longShip;
					setSelectedButton(1, 2);
					selectedUnitCost = SHIP_LONG_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 2 + tabHeight, 0, 0), "￥" + SHIP_LONG_COST, costLabelStyle);
				if(GUI.Button (new Rect(buttonWidth * 2, buttonHeight * 2 + tabHeight, buttonWidth, buttonHeight), shortTexture)) {
					selectedUnit = shortShip;
					setSelectedButton(2, 2);
					selectedUnitCost = SHIP_SHORT_COST;
				}
				GUI.Label(new Rect(buttonWidth * 2 + buttonWidth / 5, buttonHeight * 2 + tabHeight, 0, 0), "￥" + SHIP_SHORT_COST, costLabelStyle);
			}
		} else if(tabType == 2) {   //要塞
			if(GUI.Button(new Rect (0, 0, tabWidth, tabHeight), warshipSelectedTexture)) {
				tabType = 1;
				setSelectedButton(-1, -1);
			}
			if(GUI.Button(new Rect (tabWidth, 0, tabWidth, tabHeight), fortressTexture)) {
				tabType = 2;
				setSelectedButton(-1, -1);
			}
			// The fortress tab unlocks by clearedStage: standard from 5, offensive and defensive
			// from 7, cheap from 8, long and short from 11, supply and assembly from 12. Cell (2,
			// 2) has no button in this tab.
			if(clearedStage >= 5) {
				if(GUI.Button(new Rect (buttonWidth * 0, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), standardTexture)) {
					selectedUnit = standardFortress;
					setSelectedButton(0, 0);
					selectedUnitCost = FORTRESS_STANDARD_COST;
				}
				GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + FORTRESS_STANDARD_COST, costLabelStyle);
			}
			if(clearedStage >= 7) {
				if(GUI.Button (new Rect(buttonWidth * 1, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), offensiveTexture)) {
					selectedUnit = offensiveFortress;
					setSelectedButton(1, 0);
					selectedUnitCost = FORTRESS_OFFENSIVE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + FORTRESS_OFFENSIVE_COST, costLabelStyle);
				if(GUI.Button (new Rect (buttonWidth * 2, buttonHeight * 0 + tabHeight, buttonWidth, buttonHeight), defensiveTexture)) {
					selectedUnit = defensiveFortress;
					setSelectedButton(2, 0);
					selectedUnitCost = FORTRESS_DEFENSIVE_COST;
				}
				GUI.Label(new Rect(buttonWidth * 2 + buttonWidth / 5, buttonHeight * 0 + tabHeight, 0, 0), "￥" + FORTRESS_DEFENSIVE_COST, costLabelStyle);
			}
			if(clearedStage >= 8) {
				if(GUI.Button(new Rect(buttonWidth * 0, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), cheapTexture)) {
					selectedUnit = cheapFortress;
					setSelectedButton(0, 1);
					selectedUnitCost = FORTRESS_CHEAP_COST;
				}
				GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + FORTRESS_CHEAP_COST, costLabelStyle);
			}
			if(clearedStage >= 11) {
				if(GUI.Button(new Rect (buttonWidth * 1, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), longTexture)) {
					selectedUnit = longFortress;
					setSelectedButton(1, 1);
					selectedUnitCost = FORTRESS_LONG_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + FORTRESS_LONG_COST, costLabelStyle);
				if(GUI.Button (new Rect(buttonWidth * 2, buttonHeight * 1 + tabHeight, buttonWidth, buttonHeight), shortTexture)) {
					selectedUnit = shortFortress;
					setSelectedButton(2, 1);
					selectedUnitCost = FORTRESS_SHORT_COST;
				}
				GUI.Label(new Rect(buttonWidth * 2 + buttonWidth / 5, buttonHeight * 1 + tabHeight, 0, 0), "￥" + FORTRESS_SHORT_COST, costLabelStyle);
			}
			if(clearedStage >= 12) {
				if(GUI.Button(new Rect(buttonWidth * 0, buttonHeight * 2 + tabHeight, buttonWidth, buttonHeight), supplyTexture)) {
					selectedUnit = supplyFortress;
					setSelectedButton(0, 2);
					selectedUnitCost = FORTRESS_SUPPLY_COST;
				}
				GUI.Label(new Rect(buttonWidth * 0 + buttonWidth / 5, buttonHeight * 2 + tabHeight, 0, 0), "￥" + FORTRESS_SUPPLY_COST, costLabelStyle);
				if(GUI.Button (new Rect(buttonWidth * 1, buttonHeight * 2 + tabHeight, buttonWidth, buttonHeight), assemblyTexture)) {
					selectedUnit = assemblyFortress;
					setSelectedButton(1, 2);
					selectedUnitCost = FORTRESS_ASSEMBLY_COST;
				}
				GUI.Label(new Rect(buttonWidth * 1 + buttonWidth / 5, buttonHeight * 2 + tabHeight, 0, 0), "￥" + FORTRESS_ASSEMBLY_COST, costLabelStyle);
			}
		}
		GUI.EndGroup();
	}
	/*
	 * ユニットを生成
	 */
	private void generateUnit() {		
		Ray ray;				// マウスからレイを飛ばす
		float distance = 1000f;	// そのレイの距離
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);	    
		// RaycastAll returns every collider along the ray up to 1000 units, not only the nearest,
		// so units or other objects in front of the placement area don't block placement.
		RaycastHit[] hits = Physics.RaycastAll(ray, distance);
		foreach(RaycastHit hit in hits) {					// ヒットしたオブジェクトを取得し、
			// Each PlayerArea hit that money still covers places one unit, so a ray through
			// several area colliders places one per collider. E.g. with money 40 and cost 30, the
			// first is placed and the second rejected, since 10 - 30 < 0.
			if(hit.collider.gameObject.tag == "PlayerArea" && money - selectedUnitCost >= 0) {		// タグがプレイヤーフィールド、かつ所持金がユニット値段以上なら
				money = money - selectedUnitCost;
				Vector3 generatePoint = hit.point; 	// 生成位置
				// y is forced to 0 so units sit on the ground plane whatever height the area
				// collider was hit at.
				generatePoint.y = 0f;
				playerUnitManager.GetComponent<PlayerGenerator>().generateUnit(selectedUnit, generatePoint);
			}
		}
	}
	/*
	 * 選択中のボタンの記録
	 */
	private void setSelectedButton(int x, int y) {
		selectedX = x;
		selectedY = y;
	}
}
