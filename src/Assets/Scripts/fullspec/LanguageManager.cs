/*
 * Holds the game's display strings in sixteen dictionaries, one per text category, each filled
 * from a text asset under Resources at LanguageText/<language>/LM_<category>. Each line of an
 * asset becomes one entry, keyed by the name of the enum member whose position equals the line's
 * index, so each category enum also fixes the expected line order of its file. The constructor
 * subscribes one Init_ handler per category to the textCSVs event. loadAll, setLanguage and
 * deleteAll then send NEW, RELOAD or DELETE to all handlers at once. Callers reach the lazily
 * created shared instance through Instance and read strings with the overloaded getText or the
 * get...Array methods.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 文字列データを保有するクラス。シングルトンinstance生成
/// 最終的な値は別クラスからの参照はほとんど無いため、仕様が即座に固定された場合は直接データを書き込んでも問題ない。
/// </summary>
public class LanguageManager
{
    /// <summary>
    /// Starts with an empty delegate so invoking it never hits a null event, even before the
    /// constructor adds the category handlers.
    /// </summary>
    public event LangDelegate textCSVs = delegate { };

    /// <summary>
    /// Each handler receives one load command and applies it to its own category only.
    /// </summary>
    public delegate void LangDelegate (CSVLoadType t);

    //言語設定列挙型
    public enum LanguageType
    {
        /// <summary>
        /// Japanese is value 0, so it is the language in effect until setLanguage is called,
        /// because m_languageType is never assigned anywhere else.
        /// </summary>
        Japanese,
        English,
    }

    //csvファイルカテゴリ読み込み列挙型
    public enum CSVLoadType
    {
        /// <summary>
        /// NEW always clears and reads the category's asset, whether or not it was loaded before.
        /// </summary>
        NEW,
        /// <summary>
        /// RELOAD re-reads only the categories whose loaded flag is set, so setLanguage refreshes
        /// what is already in use and loads nothing new.
        /// </summary>
        RELOAD,
        /// <summary>
        /// Any value other than NEW or RELOAD takes the else branch of each handler: the dictionary
        /// is emptied and its loaded flag cleared.
        /// </summary>
        DELETE,
    }

    //csvファイルカテゴリ(メソッド名にそのまま使用するのでcsvファイル名の最後をそのまま記入する)
    public enum Category
    {
        /// <summary>
        /// getWithString builds the method name "get" + member + "Array", so each name here must
        /// match a get...Array method exactly, e.g. UI resolves to getUIArray.
        /// </summary>
        WorldName,
        CharaName,
        UI,
        Config,
        TrophyText,
        PauseMenu,
        FoundPiece,
        XkeyText,
        StatusScreen,
        Tutorial,
        ClearScreen,
        Talking,
        Hint,
        Ending,
        SpeedRun,
        FullRun
    }

	// LM_WorldName
	public enum WorldName {
		/// <summary>
		/// Member order maps to line order in LM_WorldName: the first line is stored under
		/// "Center", the second under "Red", and so on through eleven members.
		/// </summary>
		Center,
		Red,
		Yellow,
		Green,
		Sky,
		Blue,
		Purple,
		Black,
		RoadToEnd,
		SpeedRunRoom,
		DebugArea
	}

	// LM_CharaName
	public enum CharaName {
		NameBLUE,
		NameRED,
		NameYELLOW,
		NameGREEN,
		NameSKY,
		NamePURPLE
	}

	// LM_UI
	public enum UI {
		yes,
		no,
		ok,
		title_menu1,
		title_menu2,
		title_menu3,
		title_menu4,
		title_menu5,
		title_story_0,
		title_story_1,
		title_story_2,
		title_story_3,
		title_story_4,
		title_story_5,
		title_init_game,
		title_speed_1,
		title_speed_2,
		title_speed_3,
		ranking_screen_0,
		ranking_screen_1,
		ranking_screen_2,
		ranking_screen_sending,
		ranking_screen_error,
		ranking_input_name,
		full_ui_1,
		full_ui_2,
		full_choose_1,
		full_choose_2,
		title_mode_aleat1,
		title_mode_aleat2,
		title_mode_aleat3,
		option_top1,
		option_top2,
		option_top3,
		option_top4,
		option_top5,
		option_top6,
		option_top7,
		option_sound1,
		option_sound2,
		option_sound3,
		option_sound4,
		option_graphic1,
		option_graphic2,
		option_graphic3,
		delete_data1,
		delete_data2,
		delete_data3,
		keyconfig_reset,
		please_review1,
		please_review2,
		mode_unlock0,
		mode_unlock1,
		mode_unlock2
	}

	// LM_Config
	public enum Config {
		title_1,
		title_2,
		title_3,
		button_1,
		button_2,
		button_3,
		button_4,
		button_5,
		button_6,
		button_7,
		atten
	}

	// LM_TrophyText
	public enum TrophyText {
		/// <summary>
		/// Names and descriptions alternate, so the asset must alternate too: line index 0 is
		/// trophy_name_0, index 1 is trophy_desc_0, index 2 is trophy_name_1.
		/// </summary>
		trophy_name_0,
		trophy_desc_0,
		trophy_name_1,
		trophy_desc_1,
		trophy_name_2,
		trophy_desc_2,
		trophy_name_3,
		trophy_desc_3,
		trophy_name_4,
		trophy_desc_4,
		trophy_name_5,
		trophy_desc_5,
		trophy_name_6,
		trophy_desc_6,
		trophy_name_7,
		trophy_desc_7,
		trophy_name_8,
		trophy_desc_8,
		trophy_name_9,
		trophy_desc_9,
		trophy_name_10,
		trophy_desc_10,
		trophy_name_11,
		trophy_desc_11,
		trophy_name_12,
		trophy_desc_12,
		trophy_name_13,
		trophy_desc_13,
		trophy_name_14,
		trophy_desc_14,
		/// <summary>
		/// A thirty-first line in LM_TrophyText is stored under "trophy_end".
		/// </summary>
		trophy_end,
	}

	// LM_PauseMenu
	public enum PauseMenu {
		m1,
		m2,
		m3,
		m4,
		m5,
		m6,
		to_warp,
		to_title,
		to_replay
	}

	// LM_FoundPiece
	public enum FoundPiece {
		m1,
		m2,
		m3
	}

	// LM_XkeyText
	public enum XkeyText {
		move,
		talk,
		swap
	}

	// LM_StatusScreen
	public enum StatusScreen {
		top_menu1,
		top_menu2,
		top_menu3,
		crew1,
		crew2,
		play_status1,
		play_status2,
		play_status3,
		tuto_pad1,
		tuto_pad2,
		tuto_pad3,
		tuto_pad4,
		tuto_pad5,
		tuto_des1,
		tuto_des2,
		tuto_des3,
		tuto_des4,
		tuto_des5
	}

	// LM_Tutorial
	public enum Tutorial {
		first_text1,
		first_text1_p,
		first_text2,
		move_1,
		move_2,
		move_3,
		move_4,
		move_5,
		move_6,
		phone_1,
		phone_2,
		jump_1,
		jump_2,
		jump_3,
		jump_4,
		color_1,
		color_2,
		color_3,
		dush_1,
		dush_p1,
		dush_p2_1,
		dush_p2_2,
		dush_p3
	}

	// LM_ClearScreen
	public enum ClearScreen {
		m1,
		m2,
		m3,
	}

	// LM_Talking
	public enum Talking {
		Eden,
		Dreal1,
		Dreal2,
		Dreal3,
		History1,
		History2,
		History3,
		History4,
		History5,
		History6,
		History7,
		History8,
		History9,
		History10,
		HistoryLast,
		Free1,
		friend_get,
		hint_ending,
		demo_end
	}

	// LM_Hint
	public enum Hint {
		hint_1,
		hint_2,
		hint_3,
		hint_4,
		hint_5,
	}

	// LM_Ending
	public enum Ending {
		last_comment,
		ending_normal,
		ending_true,
		result1,
		result2,
		result3,
		result4,
		result5,
	}

	// LM_SpeedRun
	public enum SpeedRun {
		status0,
		status1,
		status2,
		status3,
		status4,
		play_back1,
		play_back2,
	}

	// LM_FullRun
	public enum FullRun {
		clear_message1,
		clear_message2,
	}


	/// <summary>
	/// Created on first access to Instance and shared from then on.
	/// </summary>
	protected static LanguageManager singleTon = null;

    /// <summary>
    /// One flag per category, set after a successful NEW or RELOAD read and cleared by DELETE;
    /// RELOAD skips any category whose flag is false.
    /// </summary>
    protected bool red_LM_CharaName = false;
    protected bool red_LM_ClearScreen = false;
    protected bool red_LM_Config = false;
    protected bool red_LM_Ending = false;
    protected bool red_LM_FoundPiece = false;
    protected bool red_LM_FullRun = false;
    protected bool red_LM_Hint = false;
    protected bool red_LM_PauseMenu = false;
    protected bool red_LM_SpeedRun = false;
    protected bool red_LM_StatusScreen = false;
    protected bool red_LM_Talking = false;
    protected bool red_LM_TrophyText = false;
    protected bool red_LM_Tutorial = false;
    protected bool red_LM_UI = false;
    protected bool red_LM_WorldName = false;
    protected bool red_LM_XkeyText = false;

    /// <summary>
    /// Selects the language folder that loadCSV reads from.
    /// </summary>
    protected LanguageType m_languageType;
	
    /// <summary>
    /// Keyed by enum member name, with values holding the processed line text; each dictionary is
    /// cleared before it is refilled, so a reload never leaves entries from the previous language.
    /// </summary>
    protected Dictionary<string,string> sDictionary_CharaName = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_ClearScreen = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_Config = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_Ending = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_FoundPiece = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_FullRun = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_Hint = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_PauseMenu = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_SpeedRun = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_StatusScreen = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_Talking = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_TrophyText = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_Tutorial = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_UI = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_WorldName = new Dictionary<string,string>();
    protected Dictionary<string,string> sDictionary_XkeyText = new Dictionary<string,string>();

    /// <summary>
    /// Constructing the manager loads nothing; the dictionaries stay empty until loadAll, or a
    /// matching NEW call, runs.
    /// </summary>
    public LanguageManager ()
    {
        // The order of subscription is the order in which the handlers run on each broadcast,
        // starting with WorldName and ending with FullRun.
        textCSVs += new LangDelegate( Init_WorldName );
        textCSVs += new LangDelegate( Init_CharaName );
        textCSVs += new LangDelegate( Init_UI );
        textCSVs += new LangDelegate( Init_Config );
        textCSVs += new LangDelegate( Init_TrophyText );
        textCSVs += new LangDelegate( Init_PauseMenu );
        textCSVs += new LangDelegate( Init_FoundPiece );
        textCSVs += new LangDelegate( Init_XkeyText );
        textCSVs += new LangDelegate( Init_StatusScreen );
        textCSVs += new LangDelegate( Init_Tutorial );
        textCSVs += new LangDelegate( Init_ClearScreen );
        textCSVs += new LangDelegate( Init_Talking );
        textCSVs += new LangDelegate( Init_Hint );
        textCSVs += new LangDelegate( Init_Ending );
        textCSVs += new LangDelegate( Init_SpeedRun );
        textCSVs += new LangDelegate( Init_FullRun );
    }

	// LM_CharaName get関数
	public string getText( CharaName word ) {
		// Looks up by member name, so the category must be loaded and its asset must have had at
		// least as many lines as the member's index plus one, or the Dictionary indexer throws
		// KeyNotFoundException.
		return sDictionary_CharaName[ word.ToString() ];
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so a later reload or delete changes what the
	/// caller holds, and changes the caller makes affect getText.
	/// </summary>
	public Dictionary<string, string> getCharaNameArray() {
		return sDictionary_CharaName;
	}

	/// <summary>
	/// Shared pattern for all sixteen Init_ handlers: on NEW, or on RELOAD when already loaded,
	/// clear, read the asset line by line, unescape each line and key it by enum position, then set
	/// the flag; on DELETE, clear and unset the flag.
	/// </summary>
	private void Init_CharaName( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            // Skips a category that was never loaded or was deleted, so a language switch does not
            // pull in text nobody asked for.
            if (!red_LM_CharaName && t == CSVLoadType.RELOAD)
			{
				return;
			}
			// Clearing first keeps Add from throwing on keys left by an earlier load.
			sDictionary_CharaName.Clear();
			StringReader p_reader = loadCSV( "LM_CharaName" );
			int t_cnt = 0;
			// Peek returns -1 at end of text, so the loop stops there; it also stops early at a
			// line whose next character code is 0 or 1. An empty line still peeks as a newline
			// character and is stored as an empty string.
			while( p_reader.Peek() > 1 )
			{
				// The two-character sequence backslash-n in the asset becomes a real line break
				// for the current platform.
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                // The two-character sequence "$=" in the asset becomes a double quote.
                t_string = t_string.Replace("$=", "\"");
				// Casting an index past the last member gives an enum whose ToString is the number
				// itself, so a seventh line here is stored under "6" rather than causing an error;
				// all keys stay distinct, so Add does not throw.
				sDictionary_CharaName.Add( ( ( CharaName )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			// Marks the category as loaded so later RELOAD broadcasts include it.
			red_LM_CharaName = true;
		}
		else
		{
			// Emptying the dictionary makes every getText for this category throw until it is
			// loaded again.
			sDictionary_CharaName.Clear();
			red_LM_CharaName = false;
		}
	}// LM_ClearScreen get関数
	public string getText( ClearScreen word ) {
		// ClearScreen has three members, so only the first three lines of LM_ClearScreen are
		// reachable through this overload.
		return sDictionary_ClearScreen[ word.ToString() ];
	}

	public Dictionary<string, string> getClearScreenArray() {
		return sDictionary_ClearScreen;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_ClearScreen into sDictionary_ClearScreen.
	/// </summary>
	private void Init_ClearScreen( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_ClearScreen && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_ClearScreen.Clear();
			StringReader p_reader = loadCSV( "LM_ClearScreen" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_ClearScreen.Add( ( ( ClearScreen )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_ClearScreen = true;
		}
		else
		{
			sDictionary_ClearScreen.Clear();
			red_LM_ClearScreen = false;
		}
	}// LM_Config get関数
	public string getText( Config word ) {
		// With eleven members, Config.atten is the eleventh line of LM_Config (index 10).
		return sDictionary_Config[ word.ToString() ];
	}

	public Dictionary<string, string> getConfigArray() {
		return sDictionary_Config;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_Config.
	/// </summary>
	private void Init_Config( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_Config && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_Config.Clear();
			StringReader p_reader = loadCSV( "LM_Config" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_Config.Add( ( ( Config )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_Config = true;
		}
		else
		{
			sDictionary_Config.Clear();
			red_LM_Config = false;
		}
	}// LM_Ending get関数
	public string getText( Ending word ) {
		// Ending.result1 is index 3, so it needs at least four lines in LM_Ending.
		return sDictionary_Ending[ word.ToString() ];
	}

	public Dictionary<string, string> getEndingArray() {
		return sDictionary_Ending;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading the eight-member LM_Ending.
	/// </summary>
	private void Init_Ending( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_Ending && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_Ending.Clear();
			StringReader p_reader = loadCSV( "LM_Ending" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_Ending.Add( ( ( Ending )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_Ending = true;
		}
		else
		{
			sDictionary_Ending.Clear();
			red_LM_Ending = false;
		}
	}// LM_FoundPiece get関数
	public string getText( FoundPiece word ) {
		// FoundPiece.m3 requires LM_FoundPiece to have at least three lines.
		return sDictionary_FoundPiece[ word.ToString() ];
	}

	public Dictionary<string, string> getFoundPieceArray() {
		return sDictionary_FoundPiece;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_FoundPiece.
	/// </summary>
	private void Init_FoundPiece( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_FoundPiece && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_FoundPiece.Clear();
			StringReader p_reader = loadCSV( "LM_FoundPiece" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_FoundPiece.Add( ( ( FoundPiece )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_FoundPiece = true;
		}
		else
		{
			sDictionary_FoundPiece.Clear();
			red_LM_FoundPiece = false;
		}
	}// LM_FullRun get関数
	public string getText( FullRun word ) {
		// FullRun has two members, clear_message1 at index 0 and clear_message2 at index 1.
		return sDictionary_FullRun[ word.ToString() ];
	}

	public Dictionary<string, string> getFullRunArray() {
		return sDictionary_FullRun;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_FullRun.
	/// </summary>
	private void Init_FullRun( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_FullRun && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_FullRun.Clear();
			StringReader p_reader = loadCSV( "LM_FullRun" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_FullRun.Add( ( ( FullRun )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_FullRun = true;
		}
		else
		{
			sDictionary_FullRun.Clear();
			red_LM_FullRun = false;
		}
	}// LM_Hint get関数
	public string getText( Hint word ) {
		// Hint.hint_5 is index 4, the fifth line of LM_Hint.
		return sDictionary_Hint[ word.ToString() ];
	}

	public Dictionary<string, string> getHintArray() {
		return sDictionary_Hint;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_Hint.
	/// </summary>
	private void Init_Hint( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_Hint && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_Hint.Clear();
			StringReader p_reader = loadCSV( "LM_Hint" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_Hint.Add( ( ( Hint )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_Hint = true;
		}
		else
		{
			sDictionary_Hint.Clear();
			red_LM_Hint = false;
		}
	}// LM_PauseMenu get関数
	public string getText( PauseMenu word ) {
		// PauseMenu.to_replay is the ninth member, so the asset needs nine lines for every pause
		// entry to resolve.
		return sDictionary_PauseMenu[ word.ToString() ];
	}

	public Dictionary<string, string> getPauseMenuArray() {
		return sDictionary_PauseMenu;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_PauseMenu.
	/// </summary>
	private void Init_PauseMenu( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_PauseMenu && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_PauseMenu.Clear();
			StringReader p_reader = loadCSV( "LM_PauseMenu" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_PauseMenu.Add( ( ( PauseMenu )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_PauseMenu = true;
		}
		else
		{
			sDictionary_PauseMenu.Clear();
			red_LM_PauseMenu = false;
		}
	}// LM_SpeedRun get関数
	public string getText( SpeedRun word ) {
		// SpeedRun.play_back1 is index 5, the sixth line of LM_SpeedRun.
		return sDictionary_SpeedRun[ word.ToString() ];
	}

	public Dictionary<string, string> getSpeedRunArray() {
		return sDictionary_SpeedRun;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading the seven-member LM_SpeedRun.
	/// </summary>
	private void Init_SpeedRun( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_SpeedRun && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_SpeedRun.Clear();
			StringReader p_reader = loadCSV( "LM_SpeedRun" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_SpeedRun.Add( ( ( SpeedRun )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_SpeedRun = true;
		}
		else
		{
			sDictionary_SpeedRun.Clear();
			red_LM_SpeedRun = false;
		}
	}// LM_StatusScreen get関数
	public string getText( StatusScreen word ) {
		// StatusScreen has eighteen members, ending with tuto_des5 at index 17.
		return sDictionary_StatusScreen[ word.ToString() ];
	}

	public Dictionary<string, string> getStatusScreenArray() {
		return sDictionary_StatusScreen;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_StatusScreen.
	/// </summary>
	private void Init_StatusScreen( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_StatusScreen && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_StatusScreen.Clear();
			StringReader p_reader = loadCSV( "LM_StatusScreen" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_StatusScreen.Add( ( ( StatusScreen )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_StatusScreen = true;
		}
		else
		{
			sDictionary_StatusScreen.Clear();
			red_LM_StatusScreen = false;
		}
	}// LM_Talking get関数
	public string getText( Talking word ) {
		// Talking.HistoryLast is index 14, after History1 through History10.
		return sDictionary_Talking[ word.ToString() ];
	}

	public Dictionary<string, string> getTalkingArray() {
		return sDictionary_Talking;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading the nineteen-member LM_Talking.
	/// </summary>
	private void Init_Talking( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_Talking && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_Talking.Clear();
			StringReader p_reader = loadCSV( "LM_Talking" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_Talking.Add( ( ( Talking )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_Talking = true;
		}
		else
		{
			sDictionary_Talking.Clear();
			red_LM_Talking = false;
		}
	}// LM_TrophyText get関数
	public string getText( TrophyText word ) {
		// Use the trophy_name_N and trophy_desc_N pairs together, since they sit on adjacent lines
		// of the same asset.
		return sDictionary_TrophyText[ word.ToString() ];
	}

	public Dictionary<string, string> getTrophyTextArray() {
		return sDictionary_TrophyText;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_TrophyText.
	/// </summary>
	private void Init_TrophyText( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_TrophyText && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_TrophyText.Clear();
			StringReader p_reader = loadCSV( "LM_TrophyText" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_TrophyText.Add( ( ( TrophyText )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_TrophyText = true;
		}
		else
		{
			sDictionary_TrophyText.Clear();
			red_LM_TrophyText = false;
		}
	}// LM_Tutorial get関数
	public string getText( Tutorial word ) {
		// Tutorial has twenty-three members; first_text1_p sits between first_text1 and
		// first_text2, so it is line index 1.
		return sDictionary_Tutorial[ word.ToString() ];
	}

	public Dictionary<string, string> getTutorialArray() {
		return sDictionary_Tutorial;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_Tutorial.
	/// </summary>
	private void Init_Tutorial( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_Tutorial && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_Tutorial.Clear();
			StringReader p_reader = loadCSV( "LM_Tutorial" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_Tutorial.Add( ( ( Tutorial )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_Tutorial = true;
		}
		else
		{
			sDictionary_Tutorial.Clear();
			red_LM_Tutorial = false;
		}
	}// LM_UI get関数
	public string getText( UI word ) {
		// UI is the largest category, with fifty-four members from yes at index 0 to mode_unlock2
		// at index 53.
		return sDictionary_UI[ word.ToString() ];
	}

	public Dictionary<string, string> getUIArray() {
		return sDictionary_UI;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_UI.
	/// </summary>
	private void Init_UI( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_UI && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_UI.Clear();
			StringReader p_reader = loadCSV( "LM_UI" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_UI.Add( ( ( UI )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_UI = true;
		}
		else
		{
			sDictionary_UI.Clear();
			red_LM_UI = false;
		}
	}// LM_WorldName get関数
	public string getText( WorldName word ) {
		// WorldName.DebugArea is the eleventh member, index 10.
		return sDictionary_WorldName[ word.ToString() ];
	}

	public Dictionary<string, string> getWorldNameArray() {
		return sDictionary_WorldName;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_WorldName; it runs first on every broadcast.
	/// </summary>
	private void Init_WorldName( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_WorldName && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_WorldName.Clear();
			StringReader p_reader = loadCSV( "LM_WorldName" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_WorldName.Add( ( ( WorldName )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_WorldName = true;
		}
		else
		{
			sDictionary_WorldName.Clear();
			red_LM_WorldName = false;
		}
	}// LM_XkeyText get関数
	public string getText( XkeyText word ) {
		// XkeyText has three members: move, talk and swap.
		return sDictionary_XkeyText[ word.ToString() ];
	}

	public Dictionary<string, string> getXkeyTextArray() {
		return sDictionary_XkeyText;
	}

	/// <summary>
	/// Same steps as Init_CharaName, reading LM_XkeyText; it is the eighth handler subscribed.
	/// </summary>
	private void Init_XkeyText( CSVLoadType t )
	{
		if (t == CSVLoadType.NEW || t == CSVLoadType.RELOAD)
		{
            if (!red_LM_XkeyText && t == CSVLoadType.RELOAD)
			{
				return;
			}
			sDictionary_XkeyText.Clear();
			StringReader p_reader = loadCSV( "LM_XkeyText" );
			int t_cnt = 0;
			while( p_reader.Peek() > 1 )
			{
				string t_string = p_reader.ReadLine().Replace("\\n", System.Environment.NewLine);
                t_string = t_string.Replace("$=", "\"");
				sDictionary_XkeyText.Add( ( ( XkeyText )t_cnt ).ToString() , t_string ); t_cnt++;
			}
			red_LM_XkeyText = true;
		}
		else
		{
			sDictionary_XkeyText.Clear();
			red_LM_XkeyText = false;
		}
	}

    /// <summary>
    /// Reads every category for the current language, whether or not it was loaded before.
    /// </summary>
    public void loadAll()
    {
        textCSVs(CSVLoadType.NEW);
    }

    /// <summary>
    /// Empties every category and clears all loaded flags, so a later setLanguage reloads nothing
    /// until loadAll runs again.
    /// </summary>
    public void deleteAll()
    {
        textCSVs(CSVLoadType.DELETE);
    }

    //文字列でLanguageManagerの処理を呼び出す(使うかわからんけど)
    public Dictionary<string,string> getWithString(Category cate)
    {
        // Resolves the type by its plain name through reflection, then calls the matching public
        // getter.
        Type myType = Type.GetType("LanguageManager");
        // For Category.Hint this looks up "getHintArray"; if no public method has the built name,
        // GetMethod returns null and the Invoke call below throws.
        MethodInfo methodInfo = myType.GetMethod("get"+cate+"Array");
        // Returns the same live dictionary the named getter returns.
        return (Dictionary<string, string>)methodInfo.Invoke(this,null);
    }

    //辞書を文字列配列に変換
    public static string[] dicToString(Dictionary<string,string> dic)
    {
        // Only the values are kept, not the keys, so callers get the strings in the order the
        // dictionary enumerates them.
        string[] values = new string[dic.Values.Count];
        // CopyTo fills the array from index 0; its size was taken from the same value collection,
        // so it fits exactly.
        dic.Values.CopyTo(values,0);
        return values;
    }

    //URI直打ちでcsv読み込み開発用途
    protected StringReader loadCSV( string path ) {
		// For example, English with "LM_UI" loads Resources path LanguageText/English/LM_UI; if no
		// text asset is there, csv is null and reading csv.text throws.
		TextAsset csv = Resources.Load("LanguageText/"+m_languageType.ToString()+"/"+path) as TextAsset;
		// The whole file is held in memory, and the Init_ handler reads it from there one line at
		// a time.
		return new StringReader(csv.text);
	}
	
	//言語設定取得
	public LanguageType getLanguage() {
		// Returns the language most recently passed to setLanguage, or Japanese if none was.
		return m_languageType;
	}
	
	//言語設定&csv読みなおし
	public void setLanguage( LanguageType t ) {
		// The language must be stored before the broadcast, because loadCSV reads m_languageType
		// to pick the folder.
		m_languageType = t;
		// RELOAD affects only categories already loaded, so calling this before loadAll just
		// records the language.
		textCSVs(CSVLoadType.RELOAD);
    }

    //Gettor
    public static LanguageManager Instance
    {
        get
        {
            // The instance is created on the first access and the same one is returned on every
            // later access.
            if (singleTon == null)
				singleTon = new LanguageManager();
            return singleTon;
        }
    }
}
