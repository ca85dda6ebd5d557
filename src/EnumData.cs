//----------------------------------------------
/*****
 * 定义游戏中要用的类型
 *****/
//----------------------------------------------

/// <summary>
/// 难度类型
/// </summary>
public enum EnDifficultType
{
    /// <summary>
    /// Values are fixed numbers, so reordering members does not change stored data.
    /// </summary>
    Type_Nomal = 0,
    Type_Elite = 1,
    Type_Difficult = 2,
}



//时时通知类型
public enum NoticeType
{
    Monster,//遇到怪物
    EndMonster,//遇到末尾怪物
    CreamMonster,//奶油怪
    BossMonster,//BOSS怪
}




/// <summary>
/// 主属性
/// </summary>
public enum EnMainType
{
    /// <summary>
    /// 金币
    /// </summary>
    Type_Gold = 1,
    /// <summary>
    /// 声望
    /// </summary>
    Type_Prop = 2,
    /// <summary>
    /// 技能
    /// </summary>
    Type_Skill = 3,
    /// <summary>
    /// 攻击
    /// </summary>
    Type_Attack = 4,

    #region 新加属性类型
    /// <summary>
    /// 血量
    /// </summary>
    Type_Life = 5,
    /// <summary>
    /// 暴击
    /// </summary>
    Type_Critical = 6,
    /// <summary>
    /// 幸运次数
    /// </summary>
    Type_LucyTimes = 7,
    /// <summary>
    /// 金币获取率
    /// </summary>
    Type_GoldRatio = 8,
    /// <summary>
    /// 枪
    /// </summary>
    Type_Gun = 9,
    /// <summary>
    /// 能量
    /// </summary>
    Type_Energy = 10,
    /// <summary>
    /// 枪械等级
    /// </summary>
    Type_GunLevel = 11,
    /// <summary>
    /// 技术等级
    /// </summary>
    Type_TecLevel = 12
    # endregion
}



public enum Enevaluate
{ 
    /// <summary>
    /// Each value is the lowest score for that grade; 75 reaches A but not S.
    /// </summary>
    S=90,
    A=70,
    B=40,
    C=0,
}


/// <summary>
/// 怪兽状态
/// </summary>
public enum EnStatusType
{
    /// <summary>
    /// 等待
    /// </summary>
    Wait,
    /// <summary>
    /// 移动
    /// </summary>
    Move,
    /// <summary>
    /// 攻击
    /// </summary>
    Attack,
    /// <summary>
    /// 死亡
    /// </summary>
    Dead
}

/// <summary>
/// 武器类型
/// </summary>
public enum EnWeaponType
{ 
    //中间
    Center = 0,
    //左
    Left = 1,
    //右
    Right = 2,
}



public enum EnDirectionType
{ 
    /// <summary>
    /// Values are signs, so a direction can multiply a movement step.
    /// </summary>
    UP = 1,
    DOWN = -1,
}
