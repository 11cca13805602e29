/*
 * Builds the statistics screen: one row per player under _panel, filled from that player's
 * computed statistics. Every label is scaled by GameFactory.statisticsTextScale, and the scroller
 * is told how far the list extends.
 */
using UnityEngine;

public class StatisticksController : SceneSwitcher {

	//--------------------------------------
	//  SERIALIZABLE VARIABLES
	//--------------------------------------
	[SerializeField] 	private Transform 				_panel;
	[SerializeField] 	private ScrollerBehaviour 		_scroller;

	[SerializeField] 	private GameObject[] _labels;
	
	public override void Start() {
		base.Start();
		soundController.playMenu1();
	}
	
	
	public override void onInitialized() {
		base.onInitialized();
		
		foreach (GameObject label in _labels) {
			// Only objects whose name contains lbl are scaled.
			if (!label.name.Contains("lbl")) continue;
			
			GameObjectUtils.setMulScale(label, GameFactory.statisticsTextScale);
		}
		
		soundController.name = soundController.name;
		
		initCells();
	}
		
	public override void onBackClick() {
		Loader.Load(Loader.SCENE_MENU);
	}
	
	private void Update() {
		
	}
	
	private void initCells() {
		System.Collections.Generic.List<GameObject> cells = new System.Collections.Generic.List<GameObject>();
		
		int i = 0;
		
		foreach (var player in GameFacade.globalValues.players) {
			
			// yIndex and index advance together, so row i shows player i.
			cells.Add(initCell(cells.Count, i, player));
			
			++i;
		}
		
		// Passes the row count beyond four and the same 0.4 row step used in initCell. With 6
		// players the count passed is 2.
		_scroller.setScrollableHeight(cells.Count - 4, 0.4f);
	}
	
	private GameObject initCell(int yIndex, int index, PlayerMetadata player) {
		// Statistics are computed before any of the str and count fields are read.
		player.calculateStatistics();
		
		GameObject cell = GameFactory.generatePrefab("statisticks/statisticsItem");
		
		cell.transform.parent = _panel;
		// Rows step 0.4 downward, so row 3 sits at y -1.2.
		cell.transform.localPosition = new Vector3(0, -yIndex * 0.4f, 0);
		
		// Icon sprite names are 1-based, so player 0 uses mask_1.
		SpriteUtils.setSpriteByName(GameObjectUtils.recursiveChildByName(cell, "icon", true), "mask_" + (index+1));
		
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblBestTime", true), player.strBestTime);
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblBestZombies", true), player.countBestZombies.ToString());
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblAvgTime", true), player.strAvgTime);
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblAvgZombies", true), player.countAvgZombies.ToString());
		
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblTotalTime", true), player.strTotalTime);
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(cell, "lblTotalZombies", true), player.countTotalZombies.ToString());
		
		
		var labels =  GameObjectUtils.recursiveChildsContainsName(cell, "lbl", true);
		
		foreach (GameObject label in labels) {
			// Skips matched objects that have no tk2dTextMesh.
			if (null == label.GetComponent<tk2dTextMesh>()) continue;
			
			GameObjectUtils.setMulScale(label, GameFactory.statisticsTextScale);
		}
		
		return cell;
	}
}
