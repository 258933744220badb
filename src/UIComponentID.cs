/// <summary>
/// Enums that number the controls of popups and menus, plus a message box kind. In every enum the
/// values run consecutively from zero in declaration order.
/// </summary>
public enum MessageBoxType
{
    SINGLE_CONFIRM = 0,
    CONFIRM_CANCLE = 1,
}

/// <summary>
/// Each enum has its own numbering, so BTN_CLOSE = 0 in several of them names a different control
/// in each.
/// </summary>
public enum PopHeroFormationID
{
    BTN_CLOSE = 0,
    GRID_FORMATION = 1,
    LIST_FORMATION = 2,
}

public enum PopHeroGetID
{
    BTN_CLOSE = 0,
}

public enum PopHeroSellID
{
    BTN_CLOSE = 0,
    BTN_OK = 1,
    LIST_SELL = 2,
    GRID_SELL = 3,
    LABEL_SELL = 4,
}

public enum PopHeroSetID
{
    BTN_DOWN = 0,
    BTN_CHANGE = 1,
    BTN_SET = 2,
}

/// <summary>
/// The reward buttons run 9 to 11, so BTN_REWARDn equals 8 + n.
/// </summary>
public enum UIArenaMenuID
{
    BTN_RECORD = 0,
    BTN_REFRESH = 1,
    IMG_CHALLENGE = 2,
    IMG_GROUP1 = 3,
    IMG_GROUP2 = 4,
    IMG_GROUP3 = 5,
    LABEL_RANK = 6,
    LABEL_SCORE = 7,
    LABEL_CHALLENGETIMES = 8,
    BTN_REWARD1 = 9,
    BTN_REWARD2 = 10,
    BTN_REWARD3 = 11,
    IMG_NEXTREFRESH = 12,
}

public enum UIFormationMenuID
{
    BTN_AUTO = 0,
    BTN_ALLDOWN = 1,
    BTN_GO = 2,
    IMG_DESC = 3,
    IMG_INFO = 4,
    IMG_TABLE = 5,
}

public enum UIFullBgID
{
    BTN_CLOSE = 0,
}

/// <summary>
/// The gacha buttons keep declaration order, from BTN_GACHAGEM at 0 to BTN_GACHAPURPLE at 6.
/// </summary>
public enum UIGachaMenuID
{
    BTN_GACHAGEM = 0,
    BTN_GACHAGEMTEN = 1,
    BTN_GACHABLUE = 2,
    BTN_GACHAGREY = 3,
    BTN_GACHAGREEN = 4,
    BTN_GACHAORANGE = 5,
    BTN_GACHAPURPLE = 6,
}

public enum UIHeroEvoMenuID
{
    BTN_CONFIRM = 0,
    BTN_HERO = 1,
}

public enum UIHeroInfoID
{
    BTN_INFO = 0,
    BTN_TECH = 1,
    BTN_CHAIN = 2,
}

/// <summary>
/// BTN_MAT1 to BTN_MAT5 take the values 1 to 5, so material n equals n; BTN_HERO follows at 6.
/// </summary>
public enum UIHeroMergeMenuID
{
    BTN_CONFIRM = 0,
    BTN_MAT1 = 1,
    BTN_MAT2 = 2,
    BTN_MAT3 = 3,
    BTN_MAT4 = 4,
    BTN_MAT5 = 5,
    BTN_HERO = 6,
}

public enum UIMatListID
{
    BTN_OK = 0,
}

public enum UIMsgBoxID
{
    BTN_CENTER = 0,
    BTN_LEFT = 1,
    BTN_RIGHT = 2,
}

public enum UISellListID
{
    BTN_SELL = 0,
    LABEL_RES = 1,
}

/// <summary>
/// The three tabs come first at 0 to 2, followed by six buttons per tab in tab order. A button's
/// value is 3 + 6 × tab + (n − 1); for example, BTN_EXCHANGE2 = 3 + 6 + 1 = 10, and BTN_RMB5 = 3 +
/// 12 + 4 = 19.
/// </summary>
public enum UIShopMenuID
{
    TAB_DIAMOND = 0,
    TAB_EXCHANGE = 1,
    TAB_RMB = 2,
    BTN_DIAMOND1 = 3,
    BTN_DIAMOND2 = 4,
    BTN_DIAMOND3 = 5,
    BTN_DIAMOND4 = 6,
    BTN_DIAMOND5 = 7,
    BTN_DIAMOND6 = 8,
    BTN_EXCHANGE1 = 9,
    BTN_EXCHANGE2 = 10,
    BTN_EXCHANGE3 = 11,
    BTN_EXCHANGE4 = 12,
    BTN_EXCHANGE5 = 13,
    BTN_EXCHANGE6 = 14,
    BTN_RMB1 = 15,
    BTN_RMB2 = 16,
    BTN_RMB3 = 17,
    BTN_RMB4 = 18,
    BTN_RMB5 = 19,
    BTN_RMB6 = 20,
}
