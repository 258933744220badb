namespace CYMEZO.Game
{
    /// <summary>
    /// Pieces of random gamer names: a name is one FIRSTNAME (family name) followed by one
    /// LASTNAME (given name).
    /// </summary>
    public class GamerNameConstants
    {
        public static readonly string[] FIRSTNAME = new string[] {
            "赵", "钱", "孙", "李", "周", "吴", "郑", "王", "刘", "张", "陈", "杨", "黄", "马", "司马", "诸葛"
        };

        public static readonly string[] LASTNAME = new string[] {
            "子龙", "云长", "翼德", "孟起", "汉升", "文远", "伯符", "公瑾", "子敬", "仲达", "元直", "士元", "奉先", "文和"
        };
    }
}
