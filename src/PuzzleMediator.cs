/*
 * Drives a puzzle screen with two views, a scrollable list of puzzles and a board where one puzzle
 * is solved, using data from a mission proxy. Opening resets state, fetches the ordered puzzle
 * list and shows the list. Picking a puzzle builds puzzleVector and puzzleRotate, which hold the
 * piece number and quarter-turn count for each board slot. Drag and click handlers swap or rotate
 * those entries and redraw the board. When every slot holds its own piece upright, the puzzle is
 * marked done and a notification is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class PuzzleMediator : BaseMediator
{
	private static string GiftBtnState1 = "TRBtn_ye";
	private static string GiftBtnState2 = "TRBtn_ye_1";	
	/// <summary>
	/// True only while the current puzzle has every piece and is not yet done (recomputed at the
	/// end of presentGifts); every board input handler returns early when it is false.
	/// </summary>
	public bool isPuzzlling;
	private bool isListShowing;
	/// <summary>
	/// Proxy index of the puzzle on the board; -1 until one is shown.
	/// </summary>
	private int mCurPuzzleIndex = -1;

	/// <summary>
	/// Piece number at each slot, 1-based, or 0 when that piece has not been collected; slot i is
	/// solved when it holds i+1.
	/// </summary>
	private int[] puzzleVector;
	/// <summary>
	/// Quarter turns per slot, kept in 0..3; 0 means upright.
	/// </summary>
	private int[] puzzleRotate;
	/// <summary>
	/// 1-based selected slot, 0 for none.
	/// </summary>
	private int mSelectPieceIndex;

	/// <summary>
	/// Widget name prefix for the active board; the slot number is appended, so slot 5 on the
	/// 9-piece board is "p5".
	/// </summary>
	private string mCurPrePuzzle = "";
	private PuzzleVO pCurPuzVO;
	private PuzzleGetedVO pCurPuzGet;
	/// <summary>
	/// Proxy puzzle indices in list order; onSetIcon maps a list row to a puzzle through it.
	/// </summary>
	private int[] puzzleList;

	private UIAtlas curAtlas;
	private string curAtlasName = "";
	private string curSpriteName = "";

	public PuzzleMediator(GameObject viewComponent)
		: base("PuzzleUI", viewComponent)
	{
		m_viewObject = viewComponent;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string> {
			"32-118", "01-08", "01-09"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name) {
		case "32-118":
		{
			showUI(true, true);
			this.onOpenPuzzle ();
		}
			break;
		case "01-08":
			// When the board is showing this switches back to the list; when the list is already
			// showing it calls returnUI instead.
			if (m_isShow) {
				if (!isListShowing) {
					isListShowing = true;
					this.refreshUI ();
				} else {
					returnUI ("32-119", true);
				}				
			}
			break;
		case "01-09":
			if (m_isShow) {
				this.refreshWindowType ();
			}
			break;
		}
	}

	public override void OnRegister ()
	{
		initUI (false, true);

		string[] proxyNames = {
			"proxy_eastworld_mission"
		};
		initProxy(proxyNames);
	}

	/// <summary>
	/// Blanks every board sprite before unloading unused assets, so no sprite still points at the
	/// previous atlas.
	/// </summary>
	public UIAtlas LoadAtlas(string path)
	{
		if (curAtlas != null) {
			this.clearPuzzle ();
			Resources.UnloadUnusedAssets ();
		}
		curAtlas = Resources.Load<UIAtlas>(path);
		return curAtlas;
	}

	/// <summary>
	/// 初始化成员变量
	/// </summary>
	protected void initialize ()
	{
		isPuzzlling = false;
		puzzleVector = null;
		puzzleRotate = null;
		mSelectPieceIndex = 0;
		mCurPrePuzzle = "";
		pCurPuzVO = null;
		pCurPuzGet = null;
		puzzleList = null;

		m_ui.GetWidget("btnMore1").SetButtonCallback(onBtnMore);
		m_ui.GetWidget ("btnMore2").SetButtonCallback (onBtnMore);

		m_ui.GetWidget("LeftRot").SetButtonCallback(onRotLeft);
		m_ui.GetWidget("RightRot").SetButtonCallback(onRotRight);

		m_ui.GetWidget ("RotBoard").SetEnable (false);

		m_ui.GetWidget ("tipsCollectAll").SetEnable (false);

		m_ui.GetWidget("btnStart").SetEnable(false);

		int i;
		for (i = 1; i <= 3; i++)
			m_ui.GetWidget("btnGift" + i.ToString()).SetEnable(false);

		this.clearPuzzle ();
	}
	
	/// <summary>
	/// Blanks the four boards, named "p" (9 slots), "f" (4), "w" (12) and "s" (16).
	/// </summary>
	protected void clearPuzzle() {
		int i;
		for (i = 1; i <= 9; i++) {
			UISprite sprite;
			sprite = m_ui.GetWidget<UISprite> ("p"+i.ToString ());
			sprite.atlas = null;
			sprite.spriteName = "";
		}
		for (i = 1; i <= 4; i++) {
			UISprite sprite;
			sprite = m_ui.GetWidget<UISprite> ("f"+i.ToString ());
			sprite.atlas = null;
			sprite.spriteName = "";
		}
		for (i = 1; i <= 12; i++) {
			UISprite sprite;
			sprite = m_ui.GetWidget<UISprite> ("w"+i.ToString ());
			sprite.atlas = null;
			sprite.spriteName = "";
		}
		for (i = 1; i <= 16; i++) {
			UISprite sprite;
			sprite = m_ui.GetWidget<UISprite> ("s"+i.ToString ());
			sprite.atlas = null;
			sprite.spriteName = "";
		}
	}

	protected void onOpenPuzzle(){
		this.initialize ();
		puzzleList = m_pxEastWorldMissionProxy.GetOrderedPuzzleIndex ().ToArray ();
		isListShowing = true;
		refreshUI();
	}

	/// <summary>
	/// isPuzzlling is cleared first and only set again by presentGifts. This also stops
	/// presentPuzzle from repeating its solved check when it runs from here.
	/// </summary>
	protected void refreshUI(){
		this.isPuzzlling = false;
		this.setSelectPuzzleBack (false);
		this.closeRotateWindow ();
		this.refreshWindowType ();
		this.presentPuzzle ();
		this.presentGifts ();
	}

	protected void refreshWindowType(){
		int orientation = GameFacade.Instance.SCREEN_ORIENTATION;
		// The main background shows only in board view; bg1, bg2 and the reward tip are always
		// hidden here.
		m_ui.GetWidget ("bgMain").SetEnable (!isListShowing);
		m_ui.GetWidget ("bg1").SetEnable (false);
		m_ui.GetWidget ("bg2").SetEnable (false);
		m_ui.GetWidget ("PuzzleList").SetEnable (isListShowing);
		m_ui.GetWidget ("tipsReward").SetEnable (false);

		this.loadItem ();
	}

	protected void refreshPuzzle () {
		this.loadItem ();
		this.presentPuzzle (true);
		this.presentGifts ();
	}

	protected void closeRotateWindow(){
		m_ui.GetWidget ("RotBoard").SetEnable (false);
		if (mSelectPieceIndex != 0) {
			this.setSelectPuzzleBack (false);
			mSelectPieceIndex = 0;
		}
	}
	/// <summary>
	/// Finds the selected slot's sprite by prefix and index and returns if no widget has that name.
	/// Selecting raises the piece to depth 2000 with its backing at 1999, so it draws above the
	/// others. bScale enlarges the backing by 5%.
	/// </summary>
	protected void setSelectPuzzleBack(bool bSelected, bool bScale = false){
		UISprite p = m_ui.GetWidget<UISprite> (mCurPrePuzzle + mSelectPieceIndex.ToString ());
		if (p == null) {
			return;
		}
		Transform back = p.transform.Find ("back");
		if (bSelected) {
			p.depth = 2000;
			back.GetComponent<UISprite> ().depth = 1999;
			back.localScale = bScale ? new Vector3 (1.05f, 1.05f) : Vector3.one;
		} else {
			p.depth = 21;
		}
		back.gameObject.SetActive(bSelected);
	}

	/// <summary>
	/// Each of the three gift buttons is styled from its state: Empty is gray without glow, CanGet
	/// glows, Geted and Opened are hidden.
	/// </summary>
	protected void presentGifts () {
		if (null == pCurPuzVO) {
			return;
		}

		bool hasBadge = false;

		int i;
		for (i = 1; i < 4; i++) {
			UIEventTrigger trigger = m_ui.GetWidget<UIEventTrigger> ("btnGift" + i.ToString ());

			int gift_state = m_pxEastWorldMissionProxy.GetPuzzleGiftState(pCurPuzVO.m_index, i);
			// A copy is needed because i is declared outside the loop and shared by all closures;
			// capturing i would make every callback see 4.
			int index = i;
			trigger.gameObject.SetActive (true);

			m_ui.GetWidget<UISprite> ("btnGift" + i.ToString ()).color = Color.white;
			switch (gift_state) {
			case (int)PuzzleGiftState.Empty:
				m_ui.GetWidget ("btnGiftGlow" + i.ToString ()).SetEnable (false);
				m_ui.GetWidget<UISprite> ("btnGift" + i.ToString ()).color = Color.gray;
				break;
			case (int)PuzzleGiftState.CanGet:
				m_ui.GetWidget ("btnGiftGlow" + i.ToString ()).SetEnable (true);
				break;
			case (int)PuzzleGiftState.Geted:
				trigger.gameObject.SetActive (false);
				break;
			case (int)PuzzleGiftState.Opened:
				trigger.gameObject.SetActive (false);
				break;
			}
			// The badge shows if any gift's state comes before Geted in the enum order.
			if (gift_state < (int)PuzzleGiftState.Geted) {
				hasBadge = true;
			}
			m_ui.GetWidget ("btnGift" + i.ToString ()).SetTriggerCallback (delegate {
				if (null == pCurPuzVO) {
					return;
				}

				var index2 = pCurPuzVO.m_index;

				// The state is read again at click time, so a button set up earlier cannot claim a
				// gift twice.
				int _state = m_pxEastWorldMissionProxy.GetPuzzleGiftState(pCurPuzVO.m_index, index);

				// 检查礼物状态
				if (_state != (int)PuzzleGiftState.CanGet)
					return;

				RewardVO[] reward = null;
				switch (index) {
				case 1:
					reward = pCurPuzVO.m_puzzleReward1;
					break;
				case 2:
					reward = pCurPuzVO.m_puzzleReward2;
					break;
				case 3:
					reward = pCurPuzVO.m_puzzleReward3;
					break;
				}
				SendNotification ("07-02", reward);
				// 记录已领取的礼物
				this.pCurPuzGet.m_rewardGeted[index - 1] = true;

				this.hideTipsReward ();
				this.presentGifts ();
			});
			// Lists are cleared before adding because this method runs again after every claim;
			// without it, handlers would pile up. Pressing shows the tip and releasing hides it.
			trigger.GetComponent<UIEventTrigger>().onPress.Clear();
			trigger.GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(delegate {
				showTipsReward (index);
			}));
			trigger.GetComponent<UIEventTrigger>().onRelease.Clear();
			trigger.GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(delegate {
				hideTipsReward();
			}));
		}

		m_ui.GetWidget ("LabelReward").SetEnable (hasBadge);

		isPuzzlling = m_pxEastWorldMissionProxy.GetPuzzleCollectAll (mCurPuzzleIndex) && !m_pxEastWorldMissionProxy.GetPuzzleDone(mCurPuzzleIndex);
	}

	protected void showTipsReward(int rewardIndex){
		if (null == pCurPuzVO) {
			return;
		}

		setSelectPuzzleBack (false);
		closeRotateWindow ();
		UIWidget widget = m_ui.GetWidget<UIWidget> ("tipsReward");
		widget.gameObject.SetActive (true);
		// Centres the tip over its button: x is -150, -50 or 50 for rewards 1, 2 and 3.
		widget.transform.localPosition = new Vector3 (-250 + 100 * rewardIndex, widget.transform.localPosition.y);
		RewardVO[] reward;
		switch (rewardIndex) {
		case 1:
			reward = pCurPuzVO.m_puzzleReward1;
			break;
		case 2:
			reward = pCurPuzVO.m_puzzleReward2;
			break;
		case 3:
			reward = pCurPuzVO.m_puzzleReward3;
			break;
		default:
			reward = null;
			break;
		}
		UILabel label = m_ui.GetWidget<UILabel> ("lbRewardTips");
		switch (rewardIndex) {
		case 1:
			label.text = string.Format(Localization.Get("ew_104", null), pCurPuzVO.m_rewardPiece1);
			break;
		case 2:
			label.text = string.Format(Localization.Get("ew_104", null), pCurPuzVO.m_rewardPiece2);
			break;
		case 3:
			label.text = Localization.Get("ew_118", null);
			break;
		}
		// Shows up to four reward icons; slots beyond the reward count are hidden.
		for (int i = 0; i < 4; i++) {
			int j = i + 1;
			var icon = m_ui.GetWidget<RewardIcon>("RewardIcon" + j);
			if (i < reward.Length) {
				icon.Show(true);
				icon.SetReward(reward[i]);
			} else {
				icon.Show(false);
			}
		}
		m_ui.GetWidget<Transform> ("RewardIcon1").parent.GetComponent<UIGrid>().repositionNow = true;
	}
	protected void hideTipsReward(){
		m_ui.GetWidget ("tipsReward").SetEnable (false);
	}

	/// <summary>
	/// The list view uses ItemScrollView. The board view uses ScrollView2 for either portrait
	/// orientation and ScrollView1 otherwise.
	/// </summary>
	protected void loadItem (){
		LScrollView ls = null;
		if (isListShowing) {
			ls = m_ui.GetWidget<LScrollView> ("ItemScrollView");
		} else {
			int orientation = GameFacade.Instance.SCREEN_ORIENTATION;
			switch (orientation) {
			case (int)eScreenOriginType.Portrait_Up:
			case (int)eScreenOriginType.Portrait_Down:
				ls = m_ui.GetWidget<LScrollView> ("ScrollView2");
				break;
			default:
				ls = m_ui.GetWidget<LScrollView> ("ScrollView1");
				break;
			}
		}

		ls.Load(puzzleList.Length, onSetIcon);
	}

	protected void onSetIcon(GameObject go, int index)
	{
		int newIndex = puzzleList [index];

		bool collect_all = m_pxEastWorldMissionProxy.GetPuzzleCollectAll (newIndex);
		bool has_new = m_pxEastWorldMissionProxy.GetPuzzleHasNewPiece (newIndex);
		bool has_gift = m_pxEastWorldMissionProxy.GetPuzzleHasGift (newIndex);
		bool is_done = m_pxEastWorldMissionProxy.GetPuzzleDone (newIndex);
		int cur_num = m_pxEastWorldMissionProxy.GetPuzzleCollectedCount (newIndex);
		string puzzleName = (string)m_pxEastWorldMissionProxy.PuzzleList [newIndex].m_puzzleName;

		// The name stays hidden until at least one piece is collected.
		if (cur_num == 0) {
			puzzleName = "????";
		}

		// Cycles icons 1..4 by puzzle index, e.g. index 6 gives 3.
		int icon_num = (newIndex % 4) + 1;

		go.GetComponent<PuzzleItem> ().setIcon (icon_num, puzzleName, cur_num, collect_all, has_new, has_gift, is_done);
		go.GetComponent<UIEventTrigger> ().onClick.Clear ();
		go.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate {
			// Clicking first clears the new-piece flag and reloads the list. The puzzle opens only
			// if it has a piece, and the view switches to the board if it was on the list.
			if (m_pxEastWorldMissionProxy.GetPuzzleHasNewPiece (newIndex))
			{
				m_pxEastWorldMissionProxy.NewPieceChecked (newIndex);
				loadItem ();
			}
			if (m_pxEastWorldMissionProxy.GetPuzzleCollectedCount (newIndex) > 0) {
				showPuzzle (newIndex);
				if (isListShowing) {
					isListShowing = false;
					refreshWindowType ();
				}
			}
		}));
	}

	/// <summary>
	/// Deals each piece number 1..n to one slot by drawing from a shrinking pool. Random.Range with
	/// int bounds excludes the max, so positions stay inside the pool and rotations are 0..3.
	/// </summary>
	protected void randomSetPuzzle(){
		int mNumPuzzle = pCurPuzVO.m_numPiece;
		List<int> list = new List<int> ();
		for (int i = 1; i <= mNumPuzzle; i++) {
			list.Add (i);
		}
		for (int i = 0; i < mNumPuzzle; i++) {
			int index = UnityEngine.Random.Range (0, list.Count);
			puzzleVector [i] = list [index];
			list.RemoveAt (index);
			int r = UnityEngine.Random.Range (0, 4);
			puzzleRotate [i] = r;
		}
	}

	protected void showPuzzle(int puzzleIndex){
		// Showing the same puzzle again keeps its current arrangement.
		if (pCurPuzVO != null && pCurPuzVO.m_index == puzzleIndex) {
			return;
		}
		mCurPuzzleIndex = puzzleIndex;
		pCurPuzVO = m_pxEastWorldMissionProxy.PuzzleList [puzzleIndex];
		pCurPuzGet = m_pxEastWorldMissionProxy.PuzzleGeted [puzzleIndex];

		int mNumPuzzle = pCurPuzVO.m_numPiece;
		puzzleVector = new int[mNumPuzzle];
		puzzleRotate = new int[mNumPuzzle];

		m_ui.GetWidget<UIWidget> ("PuzzleBoard_4").gameObject.SetActive (mNumPuzzle == 4);
		m_ui.GetWidget<UIWidget> ("PuzzleBoard_9").gameObject.SetActive (mNumPuzzle == 9);
		m_ui.GetWidget<UIWidget> ("PuzzleBoard_12").gameObject.SetActive (mNumPuzzle == 12);
		m_ui.GetWidget<UIWidget> ("PuzzleBoard_16").gameObject.SetActive (mNumPuzzle == 16);
		switch (mNumPuzzle) {
		case 4:
			mCurPrePuzzle = "f";
			break;
		case 9:
			mCurPrePuzzle = "p";
			break;
		case 12:
			mCurPrePuzzle = "w";
			break;
		case 16:
			mCurPrePuzzle = "s";
			break;
		}
		// A finished puzzle is laid out in order. Its rotations stay at the array's default of 0,
		// so it displays solved.
		if (m_pxEastWorldMissionProxy.GetPuzzleDone(puzzleIndex)) {
			for (int i = 0; i < mNumPuzzle; i++) {
				puzzleVector [i] = i + 1;
			}
		} else {
			randomSetPuzzle();
			for (int i = 0; i < mNumPuzzle; i++) {
				int index = puzzleVector [i]-1;
				// Piece k is collected when bit k-1 of m_piecesState is set; for piece 3 that is
				// mask 4. Uncollected pieces leave their slot empty.
				if ((pCurPuzGet.m_piecesState & ((long)1 << index)) == 0) {
					puzzleVector[i] = 0;
				} 
			}
		}
		this.refreshPuzzle ();
	}

	/// <summary>
	/// bFirst also loads the atlas, hides the glow and sets the count tip and title; every call
	/// redraws each slot's sprite and rotation.
	/// </summary>
	protected void presentPuzzle(bool bFirst = false){
		if (pCurPuzVO == null) {
			return;
		}
			
		if (bFirst) {
			// m_puzzleImage is expected as "atlas:sprite"; any other shape keeps the previous
			// names and atlas.
			string[] atlasAndSprite = pCurPuzVO.m_puzzleImage.Split (':');
			if (atlasAndSprite.Length == 2) {
				curAtlasName = atlasAndSprite [0];
				curSpriteName = atlasAndSprite [1];

				LoadAtlas (string.Format("Atlas/Puzzle/{0}", atlasAndSprite [0]));
			}
			int mNumPuzzle = pCurPuzVO.m_numPiece;
			m_ui.GetWidget ("glow_" + mNumPuzzle).SetEnable (false);

			bool puzzle_all = m_pxEastWorldMissionProxy.GetPuzzleCollectAll(mCurPuzzleIndex);
			m_ui.GetWidget("tipsCollectAll").SetEnable(!puzzle_all);
			int puzzle_count = m_pxEastWorldMissionProxy.GetPuzzleCollectedCount (mCurPuzzleIndex);
			if (!puzzle_all) {
				UILabel lb = m_ui.GetWidget<UILabel>("lbCollectAll");
				var nn = string.Format(Localization.Get("ew_103", null), puzzle_count, pCurPuzVO.m_numPiece);
				lb.text = nn;
			}

			// 拼图标题
			string title = string.Format("{0} ({1}/{2})", pCurPuzVO.m_puzzleName, puzzle_count, pCurPuzVO.m_numPiece);
			m_ui.GetWidget<UILabel>("txtTitle").text = title;
		}

		int i;
		for (i = 1; i <= pCurPuzVO.m_numPiece; i++) {
			UISprite sprite = m_ui.GetWidget<UISprite> (mCurPrePuzzle + i.ToString ());
			if (curAtlas != null) {
				sprite.atlas = curAtlas;
			}

			int num = puzzleVector [i-1];
			if (num != 0) {
				// The sprite name is the base name plus the piece number, e.g. base "img" and
				// piece 5 give "img_5".
				sprite.spriteName = string.Format("{0}_{1}", curSpriteName, num);
			} else {
				sprite.spriteName = "";
			}
			int rotate = puzzleRotate [i-1];
			sprite.transform.localRotation = Quaternion.Euler(0, 0, rotate * 90);
		}
		// On a solve, the glow shows for 1.15 seconds, the proxy marks the puzzle done and
		// refreshUI redraws. That redraw sees isPuzzlling false, so this block does not run again.
		if (isPuzzlling) {
			if (checkPuzzleDone ()) {
				string showGlowName = string.Format ("glow_{0}", pCurPuzVO.m_numPiece);
				m_ui.GetWidget (showGlowName).SetEnable (true);
				GameFacade.Instance.StartCoroutine (stopsGlow (m_ui.GetWidget<Transform> (showGlowName)));
				m_pxEastWorldMissionProxy.SetPuzzleDone (pCurPuzVO.m_index);
				refreshUI ();
				SendNotification("17-01", new EventsInfo("EastPuzzle",mCurPuzzleIndex.ToString()));
			}
		}
	}

	IEnumerator stopsGlow (Transform glow){
		yield return new WaitForSeconds (1.15f);
		glow.gameObject.SetActive (false);
	}

	/// <summary>
	/// With nothing selected this selects the slot; the same slot again deselects it; a different
	/// slot swaps the two and clears the selection.
	/// </summary>
	protected void _selectPuzzle(int iPuzzleIndex){
		if (mSelectPieceIndex == 0) {
			mSelectPieceIndex = iPuzzleIndex;
			this.setSelectPuzzleBack (true);
		} else if (mSelectPieceIndex == iPuzzleIndex) {
			this.setSelectPuzzleBack (false);
			mSelectPieceIndex = 0;
		} else {
			switchPuzzle (mSelectPieceIndex, iPuzzleIndex);
			this.setSelectPuzzleBack (false);
			mSelectPieceIndex = 0;
		}
		this.presentPuzzle ();
	}

	protected void _startRotatePuzzle(int iPuzzleIndex){
		if (mSelectPieceIndex > 0) {
			this.setSelectPuzzleBack (false);
		}
		mSelectPieceIndex = iPuzzleIndex;
		this.setSelectPuzzleBack (true, true);
		UISprite p = m_ui.GetWidget<UISprite> (mCurPrePuzzle + mSelectPieceIndex.ToString ());
		Component rotBoard = m_ui.GetWidget<UIWidget> ("RotBoard");
		rotBoard.gameObject.SetActive (true);
		// Places the rotate controls 50 units below the piece's bottom edge; a piece 100 high puts
		// them 100 below its centre.
		rotBoard.transform.localPosition = p.transform.localPosition + new Vector3(0, -(p.height * 0.5f + 50));
	}

	/// <summary>
	/// Takes 1-based slots and swaps rotation with the number, so a piece keeps its orientation
	/// when moved.
	/// </summary>
	protected void switchPuzzle(int index1, int index2){
		int t = puzzleVector [index1 - 1];
		puzzleVector [index1 - 1] = puzzleVector [index2 - 1];
		puzzleVector [index2 - 1] = t;

		t = puzzleRotate [index1 - 1];
		puzzleRotate [index1 - 1] = puzzleRotate [index2 - 1];
		puzzleRotate [index2 - 1] = t;
	}

	// * 拼图的旋转逻辑 
	protected void onRotLeft(){
		if (mSelectPieceIndex == 0) {
			return;
		}
		// Both rotate buttons wrap within 0..3, this one upward and the other downward.
		puzzleRotate [mSelectPieceIndex - 1] ++;
		if (puzzleRotate[mSelectPieceIndex-1] == 4) {
			puzzleRotate[mSelectPieceIndex-1] = 0;
		}
		this.presentPuzzle ();
	}
	protected void onRotRight(){
		if (mSelectPieceIndex == 0) {
			return;
		}
		puzzleRotate [mSelectPieceIndex - 1] --;
		if (puzzleRotate[mSelectPieceIndex-1] == -1) {
			puzzleRotate[mSelectPieceIndex-1] = 3;
		}
		this.presentPuzzle ();
	}

	/// <summary>
	/// Fails on any empty slot, misplaced piece or non-zero rotation.
	/// </summary>
	protected bool checkPuzzleDone(){
		if (puzzleVector == null) {
			return false;
		}
		for (int i = 0; i < puzzleVector.Length; i++) {
			if (puzzleVector [i] != i+1) {
				return false;
			}
			if (puzzleRotate [i] != 0) {
				return false;
			}
		}
		return true;
	}

	// 点击拼图板上的一个目标 - 开始转动拼图
	public void onPuzzleClicked(int index){
		if (!isPuzzlling) {
			return;
		}

		// Slot index 0 means no piece; clicking it only closes the rotate controls.
		if (index == 0) {
			closeRotateWindow ();
			return;
		}

		this._startRotatePuzzle (index);
	}

	// 拖动拼图板上的一个目标 - 设置拖动状态
	public void onPuzzleDragStart(int index){
		this.closeRotateWindow ();
		if (!isPuzzlling) {
			return;
		}
		if (index == 0) {
			return;
		}
		this._selectPuzzle (index);
		// Blanks the dragged piece's sprite after _selectPuzzle has drawn it; the next
		// presentPuzzle restores it.
		m_ui.GetWidget<UISprite> (mCurPrePuzzle + mSelectPieceIndex.ToString ()).spriteName = "";
	}
	// 拼图板上的一个目标拖动结束 - 交换位置
	public void onPuzzleDragEnd(int index){
		if (!isPuzzlling) {
			return;
		}
		// Dropping outside a slot redraws to restore the blanked sprite but leaves the piece
		// selected.
		if (index == 0) {
			this.presentPuzzle ();
			return;
		}
		this._selectPuzzle (index);
	}

	// 拼图更多
	protected void onBtnMore(){
		isListShowing = true;
		this.refreshWindowType ();
	}
}
