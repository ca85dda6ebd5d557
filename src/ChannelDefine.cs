/// <summary>
/// Enums for account type, gender, task type and report mode; members without initializers take the
/// previous value plus one.
/// </summary>
public enum DCAccountType
{
    DC_Anonymous = 0,   
    DC_Registered,  
    DC_SianWeibo,   
    DC_QQ,  
    DC_TencentWeibo,    
    DC_ND91,    
    DC_Type1 = 6, 
    DC_Type2 = 7, 
    DC_Type3 = 8, 
    DC_Type4 = 9, 
    DC_Type5 = 10,
    DC_Type6 = 11,
    DC_Type7 = 12,
    DC_Type8 = 13,
    DC_Type9 = 14,
    DC_Type10 = 15,
};

public enum DCGender
{
    DC_UNKNOWN = 0, 
    DC_MALE,    
    DC_FEMALE
};

public enum DCTaskType
    {
        /// <summary>
        /// Starting at 1 makes DC_MainLine 2 through DC_Other 6; none of these members is 0.
        /// </summary>
        DC_GuideLine = 1,   
        DC_MainLine,    
        DC_BranchLine,  
        DC_Daily,   
        DC_Activity,    
        DC_Other,   
    };

//上报的模式
public enum DCReportMode
    {
        DC_DEFAULT = 1,   
        DC_AFTER_LOGIN = 2
    };
