/*
 * Holds the string identifiers the rest of the program shares, grouped by region headers into
 * command names, element names and attribute names, the last marked as xml attribute names. Each
 * is a const string, so it can serve as a switch case label, and any comparison sees only its
 * value, never its name. No two command constants share a value, but several attribute values are
 * reused by more than one constant, so a key found in data cannot always be traced back to one
 * constant. The class holds no state and runs no logic.
 */
using System;

namespace utils
{
	// Command constants
	public class CommandConstants
	{
		#region Command Constants
		
		/// <summary>
		/// Every command value ends in Command except the two quest-record values further down,
		/// which end in Cmd, so building or parsing these names by a fixed suffix would miss those
		/// two.
		/// </summary>
		public const string CMD_LOGIN					= "LoginCommand";
		public const string CMD_VALIDLOGIN				= "ValidateLoginCommand";
        public const string CMD_FETCHGATEWAY = "FetchGatewayCommand";      

		public const string CMD_MOVEBUILDING			= "MoveBuildingCommand";
        public const string CMD_CREATEBUILDING			= "CreateBuildingCommand";

		public const string CMD_SEARCHBATTLE			= "SearchBattleCommand";
		public const string CMD_ENDBATTLE				= "EndBattleCommand";
		public const string CMD_STARTBATTLE				= "StartBattleCommand";
		/// <summary>
		/// LoadLevelCommand is a different value from LoadNewLevelCommand in the level group; the
		/// two are not interchangeable.
		/// </summary>
		public const string CMD_LOADLEVEL				= "LoadLevelCommand";
		public const string CMD_REMOVEENTITY			= "RemoveEntityCommand";
		public const string CMD_ADDUNIT					= "AddUnitCommand";

		public const string CMD_BATTLESYNC				= "BattleSyncCommand";
		public const string CMD_REPLAY					= "ReplayCommand";

		public const string CMD_RESOURCEUPDATE			= "ResourceUpdateCommand";
		public const string CMD_QUERYRECORD 			= "QueryRecordCommand";

		/// <summary>
		/// UpgradeCommand and ResearchCommand are separate from CancelUpgradeCommand,
		/// CancelResearchCommand and ResearchItemCommand below; each is matched as its own exact
		/// string.
		/// </summary>
		public const string CMD_UPGRADE					= "UpgradeCommand";
		public const string CMD_RESEARCH				= "ResearchCommand";
		public const string CMD_HEROHOLD				= "HeroHoldCommand";

		public const string CMD_HEARTBEAT 				= "HeartBeatCommand";
		public const string CMD_BACKHOME  				= "BackHomeCommand";
      
		public const string CMD_ACTIVE               	= "UpdateActiveCommand";
		/// <summary>
		/// The short constant name maps to FetchLatestMessageCommand; other fetch values such as
		/// FetchMemberCommand and FetchArenaLogCommand are separate strings.
		/// </summary>
		public const string CMD_FETCH               	= "FetchLatestMessageCommand";

		//clan command
		public const string CMD_FETCHMEMBER					= "FetchMemberCommand";	
		public const string CMD_CREATECLAN					= "CreateClanCommand";	
		public const string CMD_RESPCLANITEM				= "RespClanItemCommand";	
		public const string CMD_CREATESLDREQUEST			= "CreateSoldierRequestCommand";
		/// <summary>
		/// The constant name drops both Clan and Request from its value JoinClanRequestCommand.
		/// </summary>
		public const string CMD_JOIN						= "JoinClanRequestCommand";
		public const string CMD_SEARCHCLANCMD 				= "SearchClanCommand";
		public const string CMD_VIEWUSR						= "ViewUserCommand";
		public const string CMD_KICKOUT						= "KickOutCommand";
		
		//finishing command
		public const string CMD_FINISHBUILDING				= "FinishBuildingCommand";
		/// <summary>
		/// FinishResearchCommand and FinishItemResearchCommand differ only by Item, as do
		/// FinishUnitCommand and FinishItemCommand below.
		/// </summary>
		public const string CMD_FINISHRSRCH					= "FinishResearchCommand";
		public const string CMD_FINISHITEMRSRCH				= "FinishItemResearchCommand";
		public const string CMD_FINISHUNIT					= "FinishUnitCommand";
		public const string CMD_FINISHITEM					= "FinishItemCommand";
		
		//cash command
		public const string CMD_BUYRESOURCE					= "BuyResourceCommand";
		
		//achievement command
		public const string CMD_ACHVUPDATE					= "AchievementUpdtCommand";
		
		//building command
		public const string CMD_CANCELBUILDING				= "CancelUpgradeCommand";
		
		//research command
		public const string CMD_CANCELRESEARCH				= "CancelResearchCommand";
		
		//bonus command(login bonus as an example)
		public const string CMD_CLAIMREWARD					= "ClaimRewardCommand";
		
		//buy command
		public const string CMD_HEROBUYCOMMAND			   = "HeroBuyCommand";
		public const string CMD_WORKERBUYCOMMAND		   = "WorkerBuyCommand";
		
		//entity command
		public const string CMD_SELLBUILDING				= "SellEntityCommand";
		/// <summary>
		/// The sell and demolish constants are named for buildings, but their values say Entity:
		/// SellEntityCommand and DemolishEntityCommand.
		/// </summary>
		public const string CMD_DEMOLISHBUILDING			= "DemolishEntityCommand";
		
		//item command
		public const string CMD_RESEARCHITEM				= "ResearchItemCommand";
		/// <summary>
		/// AddItemCommand is distinct from ResearchItemCommand just above and from
		/// FinishItemCommand in the finishing group.
		/// </summary>
		public const string CMD_ADDITEM						= "AddItemCommand";
		
		//get rank command
		public const string CMD_QUERYRANK					= "PlayerRankCommand";
		
		//shield command
		public const string CMD_BUYPROTECTTIMECOMMAND		= "BuyProtectTimeCommand";
		
		//payment command
		public const string CMD_FETCHEXORDNO				= "FetchExordnoCommand";
		public const string CMD_VALIDPAY					= "ValidPayCommand";
		
		//clan quit
		public const string CMD_LEAVECLAN					= "QuitClanCommand";
		
		//clan assign
		public const string CMD_ASSIGNCLANLEADER			= "AssignLeaderCommand";
		
		//hero gacha command
		public const string CMD_HEROGACHA		= "HeroGachaCommand";
		/// <summary>
		/// Gacha values are spread over this group, the pvp group and the later gacha group;
		/// HeroGachaCommand, HeroArenaGachaCommand, HeroNewGachaCommand and ClaimGachaRewardCommand
		/// are all distinct.
		/// </summary>
		public const string CMD_HEROMERGE 	 	= "HeroMergeCommand";
		public const string CMD_HEROEVO	      	= "HeroEvoCommand";
		public const string CMD_HEROSELL	 	= "HeroSellCommand";
		/// <summary>
		/// The value is HeroRoomBuyCommand, although the constant name says capacity.
		/// </summary>
		public const string CMD_HEROCAPACITY	= "HeroRoomBuyCommand";

		//receive reward command
		public const string CMD_RECEIVEREWARD = "ReceiveRewardCommand";	
	
		//finish heroregenhp
		public const string CMD_FINISHHEROREGENHP = "FinishHeroRegenHpCommand";	
		
		//formation submit
		public const string CMD_SUBMITFORMATION	= "FormationSubmitCommand";
		
		//pvp command
		public const string CMD_ENTERARENA = "ChallengeCommand";
		/// <summary>
		/// The constant one line up is named for entering the arena, but its value is
		/// ChallengeCommand; this one keeps the Arena wording in HeroArenaGachaCommand.
		/// </summary>
		public const string CMD_HEROARENAGACHA = "HeroArenaGachaCommand"; 
		/// <summary>
		/// The value orders its words as FinishArenaEnergyCommand and differs from
		/// FinishEnergyCommand in the energy group.
		/// </summary>
		public const string CMD_ARENAFINISHENERGY = "FinishArenaEnergyCommand";
		public const string CMD_ARENACHECKVALID = "ArenaCheckValidCommand"; 
		
		//Register
		public const string CMD_REGISTNICKNAME = "ConfirmNickNameCommand";
		/// <summary>
		/// Paired with ConfirmNickNameCommand above; both values use Confirm where the names use
		/// REGIST.
		/// </summary>
		public const string CMD_REGISTCOUNTRY = "ConfirmCountryCommand";
		
		//pvp quest
		public const string CMD_FETCHARENALOG = "FetchArenaLogCommand";
		public const string CMD_UPDATEARENACMD = "UpdateArenaCommand";
		
		//mail list
		public const string CMD_QUERYMAILLISTCMD = "QueryMailListCommand";
		
		//user profile
		public const string CMD_UPDATEUSERPROFILECMD = "UpdateUserProfileCommand";
		
		//quest update
		public const string CMD_QUESTUPDATE = "UpdtQstRcrdCmd";
		
		//claim quest
		public const string CMD_CLAIMQUESTREWARD = "ClaimQuestRewardCommand";
		
		//accept quest
		public const string CMD_ACCEPTQUEST = "AcceptQuestCommand";
		
		//refresh quest
		public const string CMD_REFRESHQUEST = "RefreshQuestCommand";
		
		//quit quest
		public const string CMD_QUITQUEST = "QuitQuestCommand";

		//finish train
		public const string CMD_FNINSHTRAIN = "FinishTrainCommand";

		//checkarena
		public const string CMD_CHECKARENA = "CheckArenaCommand";

		//update barrack
		public const string CMD_UPDATEBARRACK = "UpdateBarrackCommand";

		//rank command

		public const string CMD_PLAYEROFFICIALRKCOMMAND = "PlayerOfficialRankCommand";

		/// <summary>
		/// The rank values all start with Player: PlayerOfficialRankCommand, PlayerClanRankCommand,
		/// PlayerFameRankCommand, and PlayerRankCommand from the earlier rank group.
		/// </summary>
		public const string CMD_CLANRKCOMMAND = "PlayerClanRankCommand";

		/// <summary>
		/// Named for the arena, but the value is PlayerFameRankCommand.
		/// </summary>
		public const string CMD_ARENARKCOMMAND = "PlayerFameRankCommand";
		
		//device statistic
		public const string CMD_DEVICESTATISTIC					= "DeviceStatisticCommand";
		
		//broadcast
		public const string CMD_BROADCAST = "UserBroadCastCommand";
		
		
		//mail
		public const string CMD_EXCHANGEPRESENT = "ExchangePresentCommand";
		public const string CMD_READMAIL = "ReadMailCommand";
		/// <summary>
		/// The value says Claim where the name says get: ClaimMailRewardCommand.
		/// </summary>
		public const string CMD_GETMAILREWARD = "ClaimMailRewardCommand";
		/// <summary>
		/// The value is RemoveMailCommand, although the constant name says delete.
		/// </summary>
		public const string CMD_DELETEMAIL = "RemoveMailCommand";
		
		//Revenge
		public const string CMD_REVENGECMD = "RevengeCommand";

		//Profile
		public const string CMD_GENERATEPROFILE = "GenerateProfileCommand";

		//elite char 
		public const string CMD_LOADELITE="LoadEliteCommand";

		//quest hint
		public const string CMD_HINTQUESTRECORD = "HintQstRcrdCmd";

		//level
		public const string CMD_LEVELNEWLOAD = "LoadNewLevelCommand";
		/// <summary>
		/// UpdateLevelConfigCommand and LevelDataUpdateCommand are two separate values that put
		/// Update at opposite ends.
		/// </summary>
		public const string CMD_UPDATELEVELCONFIG = "UpdateLevelConfigCommand";
		public const string CMD_LEVELDATAUPDATE = "LevelDataUpdateCommand";

		//gacha
		public const string CMD_HERONEWGACHA = "HeroNewGachaCommand";
		/// <summary>
		/// The value includes Reward, as ClaimGachaRewardCommand, which the constant name leaves
		/// out.
		/// </summary>
		public const string CMD_CLAIMGACHACMD = "ClaimGachaRewardCommand";

		//energy
		public const string CMD_FINISHENERGY = "FinishEnergyCommand";

		//arena
		public const string CMD_CLAIMARENAREWARD = "ClaimArenaRewardCommand";
		public const string CMD_REFESHARENA = "RefreshArenaCommand";

		//init data
		public const string CMD_INITDATA = "InitDataCommand";

		//guide finished
		public const string CMD_DEVICEFINISHED = "GuidFinishedCommand";

		//account
		public const string CMD_REGISTACCOUNT = "RegistAccountCommand";
		#endregion

		#region Element Name

        /// <summary>
        /// Element values mix lower case, camel case, capitalised words and underscores, so each
        /// must be used exactly as written; ELE_NOTICEBOX in the attribute region holds the longer
        /// noticeBox.
        /// </summary>
        public const string ELE_NOTICE = "notice";

		/// <summary>
		/// The battle element values are capitalised, and the WithSig variants further down,
		/// CreateUnitWithSig and CreateHeroWithSig, are separate values.
		/// </summary>
		public const string ELE_BTL_CREATEUNIT = "CreateUnit";

		public const string ELE_BTL_CREATEHERO = "CreateHero";

		public const string ELE_BTL_CREATEITEM = "CreateItem";

		public const string ELE_BTL_ENTITYUPDATE = "EntityUpdate";

		public const string ELE_BTL_HEROUPDATE = "HeroUpdate";

		public const string ELE_BTL_USECLAN = "UseClan";

		/// <summary>
		/// Named for a clan death, but the value is ClanUnitUpdate.
		/// </summary>
		public const string ELE_BTL_CLANDIE = "ClanUnitUpdate";

		/// <summary>
		/// arena_tgt uses an underscore; ATTR_ARENATARGET later holds arenaTgt, a different string.
		/// </summary>
		public const string ELE_ARENATGT = "arena_tgt";

		public const string ELE_ARENACNTLOG = "cntLog";

		/// <summary>
		/// soldier_typecount and the unitTpct value of ELE_UNITTYPECOUNT are unrelated strings
		/// despite their similar names.
		/// </summary>
		public const string ELE_SOLDIER_TYPECOUNT = "soldier_typecount";

		public const string ELE_OUTSIDEHERO = "rhero";

		public const string ELE_CLANITEM = "clitem";

		public const string ELE_CLANRSP = "clResp";

		public const string ELE_CLANINFO = "clInfo";
		
		public const string ELE_UNIT = "unit";

		/// <summary>
		/// The value starts with a capital U and must be matched with that casing.
		/// </summary>
		public const string ELE_USER = "Usr";

		public const string ELE_ACHVRECORD = "achvRcrd";

		public const string ELE_RECORD = "record";

		public const string ELE_UNITTYPECOUNT = "unitTpct";

		/// <summary>
		/// resources and resource below differ only by the trailing s.
		/// </summary>
		public const string ELE_RESOURCES = "resources";

		public const string ELE_RESOURCE = "resource";
		
		/// <summary>
		/// item_typecount and item_build_typecount share the item_ prefix and typecount ending but
		/// are separate keys.
		/// </summary>
		public const string ELE_ITEM_TYPECOUNT = "item_typecount";

		public const string ELE_ITEM_BUILD_TYPECOUNT = "item_build_typecount";

		public const string ELE_HEROPACKAGE = "heroPackage";

		/// <summary>
		/// The value is format, shorter than the constant name.
		/// </summary>
		public const string ELE_FORMATION = "format";

		/// <summary>
		/// ArenaBattleResult here and arena_result at ELE_ARENA_RESULT are two different element
		/// values.
		/// </summary>
		public const string ELE_BTL_ARENAEND = "ArenaBattleResult";

		public const string ELE_BTL_CREATEUNITWITHSIG = "CreateUnitWithSig";

		public const string ELE_BTL_CREATEHEROWITHSIG = "CreateHeroWithSig";

		public const string ELE_WAYINFO = "wayInfo";

		public const string ELE_HEROINFO = "heroInfo";

		public const string ELE_ARENABTLLOG = "btlLog";

		public const string ELE_CONFIG = "conf";

		/// <summary>
		/// qst also begins qstPool, qstts and qstmd, so only an exact match keeps them apart.
		/// </summary>
		public const string ELE_QUEST = "qst";
		
		public const string ELE_MAILBOX = "mailBox";
		
		#endregion

		#region Attribute Name

        #region xml attribute name

		/// <summary>
		/// unitType and unitCount here and utTp and utCt at ATTR_UNITTYPE and ATTR_UNITCOUNT are
		/// separate key pairs; data under one pair is not found under the other.
		/// </summary>
		public const string ATTR_BUILD_UNITTYPE = "unitType";

		public const string ATTR_BUILD_UNITCOUNT = "unitCount";

		public const string ATTR_PROCESS = "process";
		
		/// <summary>
		/// Item keys also come in two spellings: itTp and itCt here, itemType and itemCount just
		/// below.
		/// </summary>
		public const string ATTR_ITEMTYPE = "itTp";
		
		public const string ATTR_ITEMCOUNT = "itCt";
		
		/// <summary>
		/// itemType is also the value of ATTR_CLANITEMTYPE, so both constants name the same key.
		/// </summary>
		public const string ATTR_BUILD_ITEMTYPE = "itemType";
		
		public const string ATTR_BUILD_ITEMCOUNT = "itemCount";

		public const string ATTR_USRNAME = "username";

		public const string ATTR_PASSWRD = "psw";

		public const string ATTR_AUTOLOGIN = "autoLg";

		public const string ATTR_MACHINECODE = "machine";

		/// <summary>
		/// The four keys orgx, orgy, tox and toy form a set, each distinct from the plain x and y
		/// keys below.
		/// </summary>
		public const string ATTR_MVORGX = "orgx";

		public const string ATTR_MVORGY = "orgy";

		public const string ATTR_MVTOX = "tox";

		public const string ATTR_MVTOY = "toy";

		public const string ATTR_DIR = "dir";
		
		public const string ATTR_LEADERID = "leaderID";

		public const string ATTR_REPLAY_IDX = "replayIdx";

		public const string ATTR_LEVEL = "lv";

		/// <summary>
		/// x and y are single letters; stx, sty, sigx and sigy below are separate keys.
		/// </summary>
		public const string ATTR_X = "x";

		public const string ATTR_Y = "y";


		public const string ATTR_STX = "stx";

		public const string ATTR_STY = "sty";
		
		public const string ATTR_SIGX = "sigx";

		public const string ATTR_SIGY = "sigy";

		/// <summary>
		/// type is a generic key, distinct from the abbreviated utTp, itTp and rsrchType keys.
		/// </summary>
		public const string ATTR_TYPE = "type";

		public const string ATTR_UNITTYPE = "utTp";

		public const string ATTR_UNITCOUNT = "utCt";

		public const string ATTR_ADDFRAME = "addframe";
		
		public const string ATTR_UNITCLASS = "utCl";
		
		public const string ATTR_ITEMCLASS = "itCl";
		
		public const string ATTR_GAMESIDE = "utSd";

		/// <summary>
		/// Named as a type, but the value is entity_id.
		/// </summary>
		public const string ATTR_ENTITY_TYPE = "entity_id";

		public const string ATTR_LIFELEFT = "hplft";

		public const string ATTR_HEROID = "heroID";

		public const string ATTR_HEROFORMATIONIDX = "heroFID";

		/// <summary>
		/// rsrchType and rsrchID here are the same strings as ATTR_RESEARCH_TYPE and
		/// ATTR_RESEARCH_ID in the research group, so either pair addresses the same keys.
		/// </summary>
		public const string ATTR_RSCTYPE = "rsrchType";

		public const string ATTR_RSCID = "rsrchID";
		
		public const string ATTR_SECONDPASS = "scdPassed";

		public const string ATTR_CLANMESSAGE = "msgContent";

		public const string ATTR_CAPACITY = "capacity";

		public const string ATTR_CURRENTSIZE = "currentSz";

		public const string ATTR_CLANITEMTYPE = "itemType";

		public const string ATTR_MSGID = "msgID";

		public const string ATTR_CLANID = "clanID";

		public const string ATTR_CLANNAME = "clanName";

		public const string ATTR_PAGEIDX = "pageIdx";

		public const string ATTR_USERID = "usrID";

		public const string ATTR_JUDGE = "judge";
		
		public const string ATTR_CREATERESULT = "crtRsl";
		
		public const string ATTR_TOTALCLAN = "totalClan";
		public const string ATTR_CLANCLEANALL = "clanCleanAll";

		/// <summary>
		/// levelscore is all lower case and differs from the plain score key below.
		/// </summary>
		public const string ATTR_LEVELSCORE="levelscore";
		public const string ATTR_RANK = "rank";
		
		public const string ATTR_SCORE = "score";
		
		public const string ATTR_WORKERID = "wid";
		
		public const string ATTR_CLANMSGDEL = "msgDlt";

		public const string ATTR_OFFICIALSCORE = "offScr";
		
		public const string ATTR_GEM = "usrGem";
		
		//protect timestamp
		public const string ATTR_PROTECTTIME = "prottime";
		
		/// <summary>
		/// restTime is also the value of ATTR_RESEARCH_RESTTIME, so both constants name one key.
		/// </summary>
		public const string ATTR_CLANSRSTTIME = "restTime";
		
		//resource
		public const string ATTR_RESOURCENAME = "resourceName";
		public const string ATTR_RESOURCECOUNT = "resourceCount";
		
		//achv record
		public const string ATTR_RCRDID = "rcrdID";
		public const string ATTR_RCRDVALUE = "rcrdVal";
		public const string ATTR_ACHVED = "achved";
		//achv fame
		public const string ATTR_USRFAME = "usrfame";

		//hero lv star
		public const string ATTR_LVSTAR = "lvStar";		
		
		//reseach
		public const string ATTR_RESEARCH_TYPE = "rsrchType";
		public const string ATTR_RESEARCH_ID = "rsrchID";
		public const string ATTR_RESEARCH_TOTALTIME = "totalTime";
		public const string ATTR_RESEARCH_RESTTIME = "restTime";
		public const string ATTR_RESEARCH_ORGLV = "rsrchOrglv";
		public const string ATTR_RESEARCH_TOLV = "rsrchTolv";
		
		//friend greeting
		public const string ATTR_MESSAGE = "message";

		//story command 
		public const string ATTR_ISSTORY="isStory";

		//in app charge
		public const string ATTR_PAYORD = "ordno";
		public const string ATTR_MONEY = "money";
		public const string ATTR_AMOUNT = "amount";
		
		//connect to gateway
		public const string ATTR_SERVER_ADDR = "serv_addr";
		public const string ATTR_SERVER_PORT = "serv_port";
		public const string ATTR_VALIDATECODE = "vld_code";
		
		public const string ATTR_DONATED = "donated";
		
		/// <summary>
		/// The md-suffixed keys cfgmd, heromd, hmmd, achvmd, qstmd, eltmd and skillmd are all
		/// distinct; levelMD5 and levelActiveMD5 further down use a different suffix.
		/// </summary>
		public const string ATTR_CONFIGMD5 = "cfgmd";
		
		public const string ATTR_HEROCONFIGMD = "heromd";
		
		public const string ATTR_HEROMODELCONFIGMD = "hmmd";

		public const string ATTR_ACHVMD = "achvmd";

		public const string ATTR_QUESTCONFIGMD = "qstmd";
		
		public const string ATTR_ELITEMD = "eltmd";

		public const string ATTR_SKILLMD = "skillmd";

		/// <summary>
		/// CDkey is mixed case and must be matched with that casing.
		/// </summary>
		public const string ATTR_CDKEY = "CDkey";


		//Broadcast
		public const string ATTR_BROADCASTMESSAGE = "broadCastCommand";
		
		//Mail
		public const string ELE_NOTICEBOX = "noticeBox";
	
		/// <summary>
		/// Mail element and attribute constants sit inside the attribute region; the ELE_ and ATTR_
		/// prefixes, not the region, tell which kind each is.
		/// </summary>
		public const string ELE_MAIL = "mail";
		public const string ATTR_MAILTYPE = "mailtype";
		public const string ATTR_MAILTITLE = "mailTitle";
		public const string ATTR_MAILCONTENT = "mailCtt";
		public const string ATTR_MAILFROM = "mailFrom";
		public const string ATTR_MAILFROMTIME = "mailFromTime";
		public const string ATTR_MAILID = "mailID";
		public const string ATTR_MAILREAD = "mailRead";
		public const string ATTR_MAILGOTREWARD = "mailGotReward";
		public const string ATTR_MAILGETREWARDRESULT = "mailGetRewardResult";
		/// <summary>
		/// rewardType, rewardHeroID, rewardHeroExp and rewardArenaPoint are distinct from the bare
		/// reward key used by the level, gacha and pvp groups.
		/// </summary>
		public const string ATTR_REWARDTYPE = "rewardType";
		public const string ATTR_REWARDHEROID = "rewardHeroID";
		public const string ATTR_REWARDHEROEXP = "rewardHeroExp";
		public const string ATTR_REWARDARENAPOINT = "rewardArenaPoint";
		
		//Hero
		public const string ELE_HEROTYPE = "hero_type";
		/// <summary>
		/// Hero element values use snake case with a hero_ prefix, unlike the camel-case attribute
		/// keys around them.
		/// </summary>
		public const string ELE_HEROREST = "hero_rest";
		public const string ELE_HEROADD = "hero_add";
		public const string ELE_HEROREMOVE = "hero_remove";
		public const string ELE_HEROEDIT = "hero_edit";
		public const string ELE_HEROMET = "hero_met";

		public const string ELE_SKILLTYPE = "skill_type";

		public const string ATTR_HEROFEED = "heroFeed";
		public const string ATTR_GACHA_TYPE = "gachaType";
		/// <summary>
		/// Named as a room number, but the value is heroIndex.
		/// </summary>
		public const string ATTR_HEROROOMNUMBER = "heroIndex";
		public const string ATTR_HEROEXP = "heroExp";
		public const string ATTR_HEROHP = "heroHp";
		
		public const string ATTR_SKILLID = "skillID";
		public const string ATTR_SKILLEVEL = "skillLevel";
		public const string ATTR_EXTRA_CAPACITY = "extraCapacity";
		public const string ATTR_NORMAL_GACHACOST = "normalGachaCost";
		public const string ATTR_GEM_GACHACOST = "gemGachaCost";
		public const string ATTR_BAG_GACHACOST = "bagGachaCost";
		public const string ATTR_FEEDEXP_GACHACOST = "feedExpGachaCost";
		public const string ATTR_FEEDRES_GACHACOST = "feedResGachaCost";
		public const string ATTR_PRESENTRSC = "rscpresent";
		public const string ATTR_PRESENTVAL = "rscVal";
		public const string ATTR_WAYTYPE = "wayType";
		
		//PVP related
		public const string ATTR_ARENA_GACHACOST = "arenaGachaCost";
		/// <summary>
		/// The value is the three-letter gcg, unlike the spelled-out cost keys above it.
		/// </summary>
		public const string ATTR_GEM_CHAIN_GACHACOST = "gcg";
		/// <summary>
		/// Named for an open status, but the value is rollPoints; exRollPoints below is a separate
		/// key.
		/// </summary>
		public const string ATTR_ARENAOPENSTATUS = "rollPoints";
		public const string ATTR_ARENAREST = "arnRst";
		public const string ATTR_ARENACDREST = "arnCDRst";
		public const string ATTR_HEADICON = "headIcon";
		public const string ATTR_ARENATARGET = "arenaTgt";
		public const string ATTR_EXROLLPOINTS = "exRollPoints";
		public const string ATTR_ARENARWIN = "arenaWin";
		public const string ATTR_ARENAALLWIN = "arenaAllWin";
		public const string ATTR_ARENAGAME = "arenaDayGame";
		public const string ATTR_ARENAALLGAME = "arenaAllGame";
		/// <summary>
		/// arenaDelta and arenaDeltaRank below are different keys despite the shared prefix.
		/// </summary>
		public const string ATTR_ARENARANKDELTA = "arenaDelta";
		public const string ATTR_ARENABTLPAST = "arenaBtlTime";
		public const string ATTR_ARENASCORE = "arenaScore";
		public const string ATTR_ARENARANK = "arenaRank";
		public const string ATTR_ARENADELTARANK = "arenaDeltaRank";
		public const string ATTR_REGNAME = "regName";
		public const string ATTR_REGCOUNTRY = "regCountry";
		public const string ATTR_USRCOUNTRY = "usrCountry";
		public const string ATTR_SELECTCOUNTRY = "selectCountry";
		
		public const string ATTR_CONFIGNAME = "confName";

		public const string ATTR_UPDTXML = "updtxml";

		public const string ATTR_VERCODE = "verCode";

		public const string ATTR_ISREGIST = "isReg";
		
		//Entity
		public const string ELE_ENTITY_PARAM = "entity_param";

		public const string ELE_ARENA_RESULT = "arena_result";

		//Level Config
		public const string ELE_LEVELINFOS = "lvInfos";

		/// <summary>
		/// lvInfo is a prefix of lvInfos at ELE_LEVELINFOS, so only an exact match keeps them
		/// apart.
		/// </summary>
		public const string ELE_LEVELINFO = "lvInfo";
		
		//Quest
		public const string ELE_QUESTPOOL = "qstPool";
		
		public const string ELE_HERO_DEX = "hero_dex";
		
		public const string ATTR_GACHATIMES = "gachaTimes";
		
		public const string ATTR_QUESTID = "qID";
		
		public const string ATTR_QUESTVALUE = "qVal";
		
		public const string ATTR_QUESTACHVED = "qAchv";
		
		public const string ATTR_QUESTCLAIMED = "qClm";
		
		public const string ATTR_QUESTSTATUS = "qstts";

		public const string ATTR_QUESTTYPE = "qType";

		public const string ATTR_QUESTOPENED = "qOpened";

		public const string ATTR_TRAINID="trainID";

		public const string ATTR_BIGLEVEL="biglv";

		public const string ATTR_SMALLLEVEL="smalllv";

		public const string ATTR_GIRL="girl";

		public const string ATTR_CMDIDX = "cI";

		//elements in Level Config
		public const string ELE_LEVELCONFIG = "level";
		
		public const string ELE_LEVELNODE = "node";
		
		public const string ATTR_LEVELTYPE = "levelType";

		public const string ATTR_LEVELBIGID = "bigid";
		
		public const string ATTR_LEVELID = "id";
		
		public const string ATTR_LEVELPREFIX = "prefix";

		public const string ATTR_LEVELGACHA = "gachaData";

		/// <summary>
		/// reward is also the value of ATTR_GACHAREWARD and ATTR_PVPREWARD, so all three constants
		/// name one key.
		/// </summary>
		public const string ATTR_LEVELREWARD = "reward";

		public const string ATTR_LEVELCHAPTER = "chapter"; 
		
		public const string ATTR_LEVELDAYSTART = "dayStart";
		
		public const string ATTR_LEVELDAYEND = "dayEnd";
		
		public const string ATTR_LEVELHOURSTART = "hourStart";
		
		public const string ATTR_LEVELHOUREND = "hourEnd";
		
		public const string ATTR_LEVELNAME = "name";

		public const string ATTR_LEVELHEROS = "heroes";

		public const string ATTR_LEVELINDEX = "levelIndex";

		/// <summary>
		/// cost is also the value of ATTR_GACHACOST, while ELE_GACHACOST holds the different
		/// gachaCost.
		/// </summary>
		public const string ATTR_LEVELCOST = "cost";

		public const string ATTR_LEVELCATE = "levelCate";

		public const string ATTR_SIGNINCOUNT="sgncnt";
		//energy
		public const string ELE_ENERGYMGR = "energyMgr";

		public const string ATTR_ENERGYCD = "energyCD";

		public const string ATTR_ENERGYTOTALCD = "energyTotalCD";

		public const string ATTR_ENERGY = "energy";

		public const string ATTR_MAXENERGY = "maxEnergy";
		
		//level file md5
		public const string ATTR_LEVELCONFIGMD = "levelcfgmd";
		/// <summary>
		/// levelMD5 and levelActiveMD5 both differ from levelcfgmd at ATTR_LEVELCONFIGMD.
		/// </summary>
		public const string ATTR_LEVELMD5 = "levelMD5";

		public const string ATTR_LEVELACTIVEMD5 = "levelActiveMD5";

		public const string ATTR_LEVELACTIVEUPDATE = "levelActiveUpdate";

		public const string ATTR_LEVELUPDATE = "levelUpdate";

		/// <summary>
		/// arnRcvCD and arnRfrCD differ only in their middle letters and share the arn prefix of
		/// arnRst and arnCDRst.
		/// </summary>
		public const string ATTR_ARENARECOVERCD = "arnRcvCD";
		public const string ATTR_ARENAREFRESHCD = "arnRfrCD";
		
		//LevelRcd
		
		public const string ELE_LEVELRCDPOOL = "levelRcdPool";
		
		/// <summary>
		/// levelRcdPool, levelRcdActive and levelRcdNormal all begin with the levelRcd element
		/// value, so a prefix match would catch all of them.
		/// </summary>
		public const string ELE_LEVELRCDACTIVE = "levelRcdActive";
		
		public const string ELE_LEVELRCDNORMAL = "levelRcdNormal";
		
		public const string ELE_LEVELRCD = "levelRcd";
		
		public const string ATTR_LEVELRCDKEY = "levelRcdKey";
		
		/// <summary>
		/// Named for time remaining, but the value is levelRcdTime.
		/// </summary>
		public const string ATTR_LEVELTIMEREMAIN = "levelRcdTime";
		
		public const string ATTR_LEVELRCDCONTENT = "levelRcdContent";

		public const string ATTR_LEVELRCDDROP = "levelRcdDrop";
		
		public const string ATTR_LEVELRCDLASTUPDATETIME = "levelRcdLastUpdateTime";

		public const string ELE_LEVELRCDHERO = "levelRcdHero";
		
		
		
		//gacha
		public const string ELE_GACHAPOOL = "gachaPool";
		
		public const string ELE_GACHAUPDATE = "gachaUpdate";
		public const string ELE_GACHACOST = "gachaCost";


		/// <summary>
		/// exp, level, reward, res and cost are short keys; level equals ELE_LEVELCONFIG, and
		/// reward and cost repeat keys from the level group.
		/// </summary>
		public const string ATTR_GACHAEXP = "exp";
		public const string ATTR_GACHAMAXEXP = "maxExp";
		public const string ATTR_GACHALEVEL = "level";
		public const string ATTR_GACHAREWARD = "reward";
		public const string ATTR_GACHARES = "res";
		public const string ATTR_GACHACOST = "cost";
		
		//pvp
		public const string ATTR_PVPRANK = "rnk";
		/// <summary>
		/// rnk, pvpIdx, reward and success are the pvp keys; reward is the same string as the level
		/// and gacha reward keys.
		/// </summary>
		public const string ATTR_PVPINDEX = "pvpIdx";
		public const string ATTR_PVPREWARD = "reward";
		public const string ATTR_PVPSUCCESS = "success";
		
		public const string ATTR_INITDATA = "init";
		
		public const string ATTR_ATKNAME = "anm";
		
		public const string ATTR_DEFNAME = "dnm";

		public const string ATTR_DEVICETOKEN = "deviceTken";
		
		/// <summary>
		/// arena_rank uses an underscore, unlike arenaRank at ATTR_ARENARANK.
		/// </summary>
		public const string ELE_ARENARANK = "arena_rank";

		//hero_dex_status
		public const string ATTR_PVPDEFEAT = "defeat";
		/// <summary>
		/// open and defeat above are bare words, distinct from qOpened and the other open-named
		/// keys.
		/// </summary>
		public const string ATTR_PVPOPENED = "open";
		public const string ATTR_ARENAPOWER = "arenaPower";
		/// <summary>
		/// The value is accntID; ATTR_USERID holds usrID and ATTR_HEROID holds heroID, each a
		/// separate key.
		/// </summary>
		public const string ATTR_ACCOUNTID = "accntID";

		#endregion
		#endregion

	}
}
