/*
 * Models a battle deck as nested dictionaries: sets keyed from 1, each with rows 1 to
 * DECK_ROW_MAX, each row with columns 0 to DECK_COL_MAX of DeckCardInfo slots. Column 0 holds an
 * id that GetCharacterInfo turns into a CharacterInfo, column 1 the row's main card and columns 2
 * and up support cards. Setting a slot's userCardId loads its CardInfo at once, so stat getters
 * read cached CardInfo objects, while the column-0 CharacterInfo is rebuilt on each read. Stats
 * are summed per row, then per set, then over sets 1 to PLAYER_DECK_SET_MAX, and support columns
 * add only a fraction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class Deck {
	/// <summary>
	/// One set of rows; the constructor fills keys 1 to DECK_ROW_MAX with fresh BattleCards whose
	/// row_pos matches their key.
	/// </summary>
	public class DeckSet{
		public int set_id;
		public Dictionary<int, BattleCard> battleCards;

		public DeckSet(){
			battleCards = new Dictionary<int, BattleCard>(DECK_ROW_MAX);
			for(int i=1;i<=DECK_ROW_MAX;i++){
				BattleCard card = new BattleCard();
				card.row_pos = i;
				battleCards.Add(i, card);
			}
		}

		/// <summary>
		/// Clears each row in place: the row objects stay and only their column entries are
		/// replaced.
		/// </summary>
		public void Clear(){
			foreach(KeyValuePair<int, BattleCard> card in battleCards){
				card.Value.Clear();
			}
		}

		/// <summary>
		/// Uses indexers, not TryGetValue, so a missing row or column throws KeyNotFoundException
		/// instead of returning null.
		/// </summary>
		public DeckCardInfo GetDeckCardInfo(int row_pos, int col_pos){
			return battleCards[row_pos].cardIdList[col_pos];
		}
	}

	/// <summary>
	/// One row of the grid; cardIdList maps a column number to its slot.
	/// </summary>
	public class BattleCard{
		public int row_pos;
		public Dictionary<int, DeckCardInfo> cardIdList;

		public BattleCard(){
			cardIdList = new Dictionary<int, DeckCardInfo>(DECK_COL_MAX);
			// The constructor creates columns 0 to DECK_COL_MAX, which is four entries, and Clear
			// below recreates the same columns.
			for(int i=0;i<=DECK_COL_MAX;i++){
				DeckCardInfo info = new DeckCardInfo();
				info.col_pos = i;
				cardIdList.Add(i, info);
			}
		}

		/// <summary>
		/// Puts a new DeckCardInfo in every column instead of zeroing the old ones, so slot objects
		/// still referenced elsewhere, such as those shared by copy, keep their ids.
		/// </summary>
		public void Clear(){
			cardIdList.Clear();
			for(int i=0;i<=DECK_COL_MAX;i++){
				DeckCardInfo info = new DeckCardInfo();
				info.col_pos = i;
				cardIdList.Add(i, info);
			}
		}
	}

	/// <summary>
	/// One slot that keeps a user card id together with the CardInfo derived from it; the two
	/// setters keep them in step in different ways.
	/// </summary>
	public class DeckCardInfo{
		public int col_pos;

		private int _UserCardId;
		public int userCardId{
			get{return _UserCardId;}
			set{
				_UserCardId = value;
				// Column 0 never gets a CardInfo, and ids of 0 or below clear it; any other id is
				// resolved through MasterUtil right away, so col_pos has to be assigned before the
				// id.
				if(value <= 0 || col_pos == 0){
					_CardInfo = null;
				}else{
					_CardInfo = MasterUtil.makeCardInfoFromUserCardID(userCardId);
				}
			}
		}

		/// <summary>
		/// col_pos is still 0 while this runs, so the setter leaves the CardInfo null whatever id
		/// is passed.
		/// </summary>
		public DeckCardInfo(int user_card_id = 0){
			userCardId = user_card_id;
		}

		private CardInfo _CardInfo;
		public CardInfo cardInfo{
			get{return _CardInfo;}
			// Setting a CardInfo directly marks the id as -1, so GetCardId reports -1 for such
			// slots and GetAllCardIdList and GetAllDeckPos, which keep only ids above 0, skip
			// them.
			set{
				_UserCardId = -1;
				_CardInfo = value;
			}
		}

		/// <summary>
		/// Unlike the cardInfo setter, this keeps the current id, and it applies no col_pos check.
		/// </summary>
		public void SetCardInfo(CardInfo info){
			_CardInfo = info;
		}
	}

	public static readonly int DECK_MAX = 10;
	public static readonly int PLAYER_DECK_SET_MAX = 1;
	public static readonly int ENEMY_DECK_SET_MAX = 5;
	public static readonly int DECK_ROW_MAX = 3;
	public static readonly int DECK_COL_MAX = 3;
	/// <summary>
	/// Per-mille rate for support columns: 300 / 1000 gives 30 percent of the card's stat.
	/// </summary>
	public static readonly int SUPPORT_ADD_PARAM_RATE = 300;

	public int deck_id;
	public Dictionary<int, DeckSet> deckSets = null;

	/// <summary>
	/// Builds the empty grid: set 1, rows 1 to 3, columns 0 to 3, every id 0, matching the bounds
	/// SetCardId accepts.
	/// </summary>
	public Deck(){
		deckSets = new Dictionary<int, DeckSet>(PLAYER_DECK_SET_MAX);
		for(int i=1;i<=PLAYER_DECK_SET_MAX;i++){
			DeckSet set = new DeckSet();
			set.set_id = i;
			deckSets.Add(i, set);
		}
	}

	public Deck(int deckId):this(){
		deck_id = deckId;
	}

	/// <summary>
	/// Clear runs first so slots the list does not reach end up with id 0. Entries fill columns 1
	/// to DECK_COL_MAX row by row; column 0 is never written here.
	/// </summary>
	public void Init(int deckId, List<int> userCardIdList){
		Clear();
		deck_id = deckId;

		int index = 0;
		foreach(int card_id in userCardIdList){
			// Indexes 0 to 8 map to set 1; from index 9, set_id is 2, which SetCardId rejects while
			// PLAYER_DECK_SET_MAX is 1.
			int set_id = index/(DECK_ROW_MAX*DECK_COL_MAX) + 1;
			// Example: index 5 gives 5 % 9 % 3 + 1 = column 3 and 5 % 9 / 3 + 1 = row 2.
			int col_pos = index%(DECK_ROW_MAX*DECK_COL_MAX)%DECK_COL_MAX + 1;
			int row_pos = index%(DECK_ROW_MAX*DECK_COL_MAX)/DECK_COL_MAX + 1;
			SetCardId(card_id, set_id, row_pos, col_pos);
			index++;
		}
	}

	public void Clear(){
		foreach(KeyValuePair<int, DeckSet> set in deckSets){
			set.Value.Clear();
		}
	}

	public int GetSetCount(){
		return deckSets.Count;
	}
	// カード取得
	public int GetCardId(int set_id, int row_pos, int col_pos){
		// Any missing set, row or column yields 0 rather than an exception; a slot filled through
		// the cardInfo setter yields -1.
		DeckSet set;
		deckSets.TryGetValue(set_id, out set);
		if(set == null){
			return 0;
		}
		BattleCard battleCard;
		set.battleCards.TryGetValue(row_pos, out battleCard);
		if(battleCard == null){
			return 0;
		}
		DeckCardInfo cardInfo;
		battleCard.cardIdList.TryGetValue(col_pos, out cardInfo);
		if(cardInfo == null){
			return 0;
		}
		return cardInfo.userCardId;
	}

	/// <summary>
	/// Out-of-range positions are logged and change nothing; column 0 is allowed here, unlike in
	/// SetCardInfo.
	/// </summary>
	public void SetCardId(int card_id, int set_id, int row_pos, int col_pos){
		if(set_id < 1 || PLAYER_DECK_SET_MAX < set_id){
			DebugTool.Log("set_idが不正");
			return;
		}
		if(row_pos < 1 || DECK_ROW_MAX < row_pos){
			DebugTool.Log("row_posが不正");
			return;
		}
		if(col_pos < 0 || DECK_COL_MAX < col_pos){
			DebugTool.Log("col_posが不正");
			return;
		}
		// Missing levels are created on demand; a new DeckSet or BattleCard created here keeps
		// set_id or row_pos at 0.
		if(!deckSets.ContainsKey(set_id)){
			deckSets.Add(set_id, new DeckSet());
		}
		if(!deckSets[set_id].battleCards.ContainsKey(row_pos)){
			deckSets[set_id].battleCards.Add(row_pos, new BattleCard());
		}
		if(!deckSets[set_id].battleCards[row_pos].cardIdList.ContainsKey(col_pos)){
			DeckCardInfo info = new DeckCardInfo();
			info.col_pos = col_pos;
			deckSets[set_id].battleCards[row_pos].cardIdList.Add(col_pos, info);
		}
		deckSets[set_id].battleCards[row_pos].cardIdList[col_pos].userCardId = card_id;
		// Writing column 0 resets columns 1 to DECK_COL_MAX of that row to id 0. Example:
		// SetCardId(50, 1, 2, 0) stores 50 in row 2 column 0, then clears the row's three cards.
		// The loop reuses col_pos and indexes without checks, so those columns must exist.
		if(col_pos == 0){
			for(col_pos=1;col_pos<=DECK_COL_MAX;col_pos++){
				deckSets[set_id].battleCards[row_pos].cardIdList[col_pos].userCardId = 0;
			}
		}
	}
	/// <summary>
	/// Checks columns 1 to 3 of the player sets only; passing 0 returns true whenever any such slot
	/// is empty.
	/// </summary>
	public bool isDeck(int card_id){ 	//指定したカードIDがデッキに入っているかどうかをbooで返します
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			for(int row = 1; row <= DECK_ROW_MAX; row++){
				for(int col = 1; col <= DECK_COL_MAX; col++){
					if(card_id == GetCardId (set_id, row, col)){
						return true;
					}
				}
			}
		}
		return false;
	}

	public List<int> GetAllCardIdList(bool withoutZero = true){
		List<int> allIdList = new List<int>();
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			for(int row = 1; row <= DECK_ROW_MAX; row++){
				for(int col = 1; col <= DECK_COL_MAX; col++){
					int userCardId = GetCardId (set_id, row, col);
					// withoutZero drops -1 entries as well as 0; with it false the list always has
					// nine entries in row-then-column order.
					if(!withoutZero || userCardId > 0){
						allIdList.Add(userCardId);
					}
				}
			}
		}
		return allIdList;
	}

	// 行に何キャラかセットされているか取得
	public int GetCharacterType(int row_pos = 1){
		// Always reads set 1 and returns the column-0 id, or 0 when the row has none.
		return GetCardId (1, row_pos, 0);
	}

	public Dictionary<int, int> GetCharacterTypeList(){
		Dictionary<int, int> dic = new Dictionary<int, int>();
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			int type = GetCharacterType (row);
			dic.Add(row, type);
		}
		return dic;
	}

	public int GetMainCardId(int set_id = 1){
		return GetCardId (set_id, 1, 1);
	}

	public Dictionary<int, int> GetMainCardIdList(){
		Dictionary<int, int> dic = new Dictionary<int, int>();
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			int cardId = GetCardId (set_id, 1, 1);
			dic.Add(set_id, cardId);
		}
		return dic;
	}

	/// <summary>
	/// Returns the column-1 id of each row keyed by row, including 0 for empty rows.
	/// </summary>
	public Dictionary<int, int> GetBattleCardIdList(int set_id = 1){
		Dictionary<int, int> dic = new Dictionary<int, int>();
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			int cardId = GetCardId (set_id, row, 1);
			dic.Add(row, cardId);
		}
		return dic;
	}

	// ATK取得
	// キャラはその他のパラメータも同じように取得できるようにしました
	public int GetAtk(int set_id, int row_pos, int col_pos){
		// Column 0 reads the CharacterInfo built from the row's column-0 id, other columns the
		// slot's cached CardInfo; missing data counts as 0.
		if(col_pos == 0){
			CharacterInfo charInfo = GetCharacterInfo(set_id, row_pos);
			if(charInfo != null) return charInfo.atk;
		}
		else{
			CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
			if(cardInfo != null) return cardInfo.atk;
		}
		return 0;
	}
	public int GetSupportAtk(int set_id, int row_pos, int col_pos){
		// Columns 0 and 1 give nothing here because GetAtk counts them in full.
		if(col_pos < 2){
			return 0;
		}
		CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
		if(cardInfo != null) {
			// The int product is divided as a float and truncated: atk 33 gives 9900 / 1000 = 9.9,
			// so 9.
			return (int)(cardInfo.atk * SUPPORT_ADD_PARAM_RATE / 1000f);
		}
		return 0;
	}

	/// <summary>
	/// Example: column-0 atk 100, main 200, supports 50 and 33 give 100 + 200 + 15 + 9 = 324.
	/// </summary>
	public int GetRowAtk(int set_id, int row_pos){
		int atk = 0;
		for(int i = 0;i <= DECK_COL_MAX; i++){//colごとに判定するとこを
			if(i < 2){ //ここで分けるようにしました
				atk += GetAtk (set_id, row_pos, i);
			}else{
				atk += GetSupportAtk (set_id, row_pos, i);
			}
		}
		return atk;
	}

	public int GetSetAtk(int set_id){
		int atk = 0;
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			atk += GetRowAtk(set_id, row);
		}
		return atk;
	}

	/// <summary>
	/// Sums player sets only, so sets above PLAYER_DECK_SET_MAX added through SetCardInfo are not
	/// counted.
	/// </summary>
	public int GetTotalAtk(){
		int atk = 0;
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			atk += GetSetAtk(set_id);
		}
		return atk;
	}

	// DEF取得
	public int GetDef(int set_id, int row_pos, int col_pos){
		if(col_pos == 0){
			CharacterInfo charInfo = GetCharacterInfo(set_id, row_pos);
			if(charInfo != null) return charInfo.def;
		}
		else{
			CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
			if(cardInfo != null) return cardInfo.def;
		}
		return 0;
	}
	public int GetSupportDef(int set_id, int row_pos, int col_pos){
		if(col_pos < 2){
			return 0;
		}
		CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
		if(cardInfo != null) {
			return (int)(cardInfo.def * SUPPORT_ADD_PARAM_RATE / 1000f);
		}
		return 0;
	}

	public int GetRowDef(int set_id, int row_pos){
		int def = 0;
		for(int i = 0;i <= DECK_COL_MAX; i++){ //colごとに判定するとこを
			if(i < 2){ //ここで分けるようにしました
				def += GetDef (set_id, row_pos, i);
			}else{
				def += GetSupportDef (set_id, row_pos, i);
			}
		}
		return def;
	}

	public int GetSetDef(int set_id){
		int def = 0;
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			def += GetRowDef(set_id, row);
		}
		return def;
	}

	public int GetTotalDef(){
		int def = 0;
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			def += GetSetDef(set_id);
		}
		return def;
	}

	// HP取得
	public int GetHp(int set_id, int row_pos, int col_pos){
		if(col_pos == 0){
			CharacterInfo charInfo = GetCharacterInfo(set_id, row_pos);
			if(charInfo != null) return charInfo.hp;
		}
		else{
			CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
			if(cardInfo != null) return cardInfo.hp;
		}
		return 0;
	}
	public int GetSupportHp(int set_id, int row_pos, int col_pos){
		if(col_pos < 2){
			return 0;
		}
		CardInfo cardInfo = GetCardInfo(set_id, row_pos, col_pos);
		if(cardInfo != null) {
			return (int)(cardInfo.hp * SUPPORT_ADD_PARAM_RATE / 1000f);
		}
		return 0;
	}

	public int GetRowHp(int set_id, int row_pos){
		int hp = 0;
		for(int i = 0;i <= DECK_COL_MAX; i++){ //colごとに判定するとこを
			if(i < 2){ //ここで分けるようにしました
				hp += GetHp (set_id, row_pos, i);
			}else{
				hp += GetSupportHp (set_id, row_pos, i);
			}
		}
		return hp;
	}

	/// <summary>
	/// Both branches stop at i == 1, so the result is the column-1 card's hp, or 0 when that slot
	/// has no CardInfo; column 0 and supports are not included.
	/// </summary>
	public int GetBattleMaxHp(int set_id, int row_pos){
		int hp = 0;
		for(int i = 1; i < DECK_COL_MAX; i++){
			CardInfo cardInfo = GetCardInfo(set_id, row_pos, i);
			if(cardInfo == null)
			{
				if(i == 1)
					break;
			}
			else
			{
				if(i == 1)
				{
					hp += cardInfo.hp;
					break;
				}
			}
		}
		return hp;
	}

	public int GetSetHp(int set_id){
		int hp = 0;
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			hp += GetRowHp(set_id, row);
		}
		return hp;
	}

	public int GetTotalHp(){
		int hp = 0;
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			hp += GetSetHp(set_id);
		}
		return hp;
	}

	//## CARD INFO ##//
	public CharacterInfo GetCharacterInfo(int set_id, int row_pos){
		DeckSet set;
		deckSets.TryGetValue(set_id, out set);
		if(set == null){
			return null;
		}
		BattleCard battleCard;
		set.battleCards.TryGetValue(row_pos, out battleCard);
		if(battleCard == null){
			return null;
		}
		DeckCardInfo cardInfo;
		battleCard.cardIdList.TryGetValue(0, out cardInfo);

		if(cardInfo == null || cardInfo.userCardId == 0){
			return null;
		}
		return new CharacterInfo(cardInfo.userCardId);
	}

	/// <summary>
	/// Returns the CardInfo cached in the slot by the userCardId or cardInfo setter; no master
	/// lookup happens here.
	/// </summary>
	public CardInfo GetCardInfo(int set_id, int row_pos, int col_pos){
		DeckSet set;
		deckSets.TryGetValue(set_id, out set);
		if(set == null){
			return null;
		}
		BattleCard battleCard;
		set.battleCards.TryGetValue(row_pos, out battleCard);
		if(battleCard == null){
			return null;
		}
		DeckCardInfo cardInfo;
		battleCard.cardIdList.TryGetValue(col_pos, out cardInfo);

		if(cardInfo == null ) {
			return null;
		}

		return cardInfo.cardInfo;
	}

	public void SetCardInfo(CardInfo cardInfo, int set_id, int row_pos, int col_pos, bool isPlayerDeck = false){
		// Enemy decks may hold sets 1 to 5, player decks only set 1; isPlayerDeck defaults to
		// false, so the enemy limit applies unless asked. Column 0 is rejected.
		int set_max = (isPlayerDeck)? PLAYER_DECK_SET_MAX: ENEMY_DECK_SET_MAX;
		if(set_id < 1 || set_max < set_id){
			DebugTool.Log("set_idが不正");
			return;
		}
		if(row_pos < 1 || DECK_ROW_MAX < row_pos){
			DebugTool.Log("row_posが不正");
			return;
		}
		if(col_pos < 1 || DECK_COL_MAX < col_pos){
			DebugTool.Log("col_posが不正");
			return;
		}
		// A new set gets three empty rows; only the requested slot is filled.
		if(!deckSets.ContainsKey(set_id)){
			deckSets.Add(set_id, new DeckSet());
		}
		if(!deckSets[set_id].battleCards.ContainsKey(row_pos)){
			deckSets[set_id].battleCards.Add(row_pos, new BattleCard());
		}
		if(!deckSets[set_id].battleCards[row_pos].cardIdList.ContainsKey(col_pos)){
			DeckCardInfo info = new DeckCardInfo();
			info.col_pos = col_pos;
			deckSets[set_id].battleCards[row_pos].cardIdList.Add(col_pos, info);
		}
		deckSets[set_id].battleCards[row_pos].cardIdList[col_pos].cardInfo = cardInfo;
	}

	/// <summary>
	/// Reads only sets 1 to PLAYER_DECK_SET_MAX, so enemy sets above 1 are left out; with
	/// withoutNull false the list has nine entries.
	/// </summary>
	public List<CardInfo> GetAllCardInfoList(bool withoutNull = true){
		List<CardInfo> allCardInfoList = new List<CardInfo>();
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){ //ここをPLAYER_DECK_SET_MAXにしないとでるそうです
			for(int row = 1; row <= DECK_ROW_MAX; row++){
				for(int col = 1; col <= DECK_COL_MAX; col++){
					CardInfo cardInfo = GetCardInfo(set_id, row, col);
					if(!withoutNull || cardInfo != null){
						allCardInfoList.Add(cardInfo);
					}
				}
			}
		}
		return allCardInfoList;
	}

	public CardInfo GetLeaderCardInfo(){
		// Uses the set count as the id, so it reads the highest set when sets are numbered 1 to
		// Count with no gaps; with sets {1, 3} it asks for set 2 and gets null.
		return GetCardInfo(deckSets.Count, 1, 1);
	}

	public CardInfo GetMainCardInfo(int set_id = 1){
		return GetCardInfo (set_id, 1, 1);
	}

	public Dictionary<int, CardInfo> GetMainCardInfoList(){
		Dictionary<int, CardInfo> dic = new Dictionary<int, CardInfo>();
		for(int set_id = 1; set_id <= PLAYER_DECK_SET_MAX; set_id++){
			CardInfo cardInfo = GetCardInfo (set_id, 1, 1);
			dic.Add(set_id, cardInfo);
		}
		return dic;
	}

	public Dictionary<int, CardInfo> GetBattleCardInfoList(int set_id = 1){
		Dictionary<int, CardInfo> dic = new Dictionary<int, CardInfo>();
		for(int row = 1; row <= DECK_ROW_MAX; row++){
			CardInfo cardInfo = GetCardInfo (set_id, row, 1);
			dic.Add(row, cardInfo);
		}
		return dic;
	}

	public int GetSupportSetNum(int set_id, int row_pos){
		// A nonzero column-1 id means GetCardId found the set and row, so the indexers below
		// cannot miss; an id of -1 also passes.
		int chara_id = GetCardId (set_id, row_pos, 1);
		if(chara_id == 0){
			return 0;
		}
		int cnt = 0;
		// Counts every column except 1 that holds a CardInfo; column 0 counts only if
		// DeckCardInfo.SetCardInfo gave it one, since the userCardId setter keeps it null.
		foreach(KeyValuePair<int, DeckCardInfo> card in deckSets [set_id].battleCards [row_pos].cardIdList){
			if(card.Key == 1){
				continue;
			}
			if(card.Value.cardInfo != null){
				cnt++;
			}
		}
		return cnt;
	}

	public int GetSupportSetMax(int set_id, int row_pos){
		// set_id is not read: the column-0 id comes from set 1 and goes to CharacterInfo, whose
		// artsAdd plus 1 is the limit.
		int chara_type = GetCharacterType (row_pos);
		CharacterInfo info = new CharacterInfo (chara_type);
		return info.artsAdd + 1;
	}

	// # END CARD INFO # //
	public UserData.Slot GetDeckPos(int user_card_id){
		foreach(KeyValuePair<int, DeckSet> set_data in deckSets){
			foreach(KeyValuePair<int, BattleCard> batt_data in set_data.Value.battleCards){
				foreach(KeyValuePair<int, DeckCardInfo> card_data in batt_data.Value.cardIdList){
					if(card_data.Key > 0 && user_card_id == card_data.Value.userCardId){
						return new UserData.Slot(){user_card_id = card_data.Value.userCardId,
							set_id = set_data.Key, row_pos = batt_data.Key, col_pos = card_data.Key};
					}
				}
			}
		}
		return null;
	}
	public Dictionary<int, UserData.Slot> GetAllDeckPos(){
		Dictionary<int, UserData.Slot> dic = new Dictionary<int, UserData.Slot>();
		foreach(KeyValuePair<int, DeckSet> set_data in deckSets){
			foreach(KeyValuePair<int, BattleCard> batt_data in set_data.Value.battleCards){
				foreach(KeyValuePair<int, DeckCardInfo> card_data in batt_data.Value.cardIdList){
					if(card_data.Key > 0 && card_data.Value.userCardId > 0){
						UserData.Slot data = new UserData.Slot(){user_card_id = card_data.Value.userCardId,
							set_id = set_data.Key, row_pos = batt_data.Key, col_pos = card_data.Key};
						// Keyed by user card id, so the same id in two slots makes Add throw
						// ArgumentException.
						dic.Add(card_data.Value.userCardId, data);
					}
				}
			}
		}
		return dic;
	}

	/// <summary>
	/// Moves rows of set 1 that have a positive column-0 id upward to close gaps, leaving a new
	/// empty BattleCard where each moved row was. Example: column-0 ids {0, 7, 5} for rows 1 to 3:
	/// row 2 moves to 1, row 3 to 2, and row 3 ends empty. A row with id 0 is overwritten even if
	/// its columns 1 to 3 hold cards.
	/// </summary>
	public void Cleaning()
	{
		// dic is a snapshot of ids taken before any move, so replacing rows does not change what
		// the loop sees.
		Dictionary<int, int> dic = GetCharacterTypeList();
		int j = 1;
		foreach(KeyValuePair<int, int> battle in dic){
			if(battle.Value > 0)
			{
				if(j < battle.Key)
				{
					BattleCard battleCard = new BattleCard();
					battleCard.row_pos = battle.Key;
					deckSets[1].battleCards[j] = deckSets[1].battleCards[battle.Key];
					deckSets[1].battleCards[j].row_pos = j;
					deckSets[1].battleCards[battle.Key] = battleCard;
				}
				j++;
			}
		}
	}

	/// <summary>
	/// Assigns slot references, not copies: afterwards both decks share the DeckCardInfo objects
	/// for columns 0 to 3, so SetCardId on either changes both until Clear gives one of them fresh
	/// slots. From must have every set, row and column in range, or its indexer throws.
	/// </summary>
	public static void copy(Deck To, Deck From)
	{
		To.deck_id = From.deck_id;
		for (int i = 1; i <= PLAYER_DECK_SET_MAX; i++)
		{
			for (int j = 1; j <= DECK_ROW_MAX; j++)
			{
				for (int k = 0; k <= DECK_COL_MAX; k++)
				{
					To.deckSets[i].battleCards[j].cardIdList[k] = From.deckSets[i].battleCards[j].cardIdList[k];
				}
			}
		}
	}
}
