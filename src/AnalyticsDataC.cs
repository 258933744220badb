using UnityEngine;

/// <summary>
/// Account source codes sent to analytics; the numbers are part of the data, so do not renumber
/// them.
/// </summary>
public enum DCAccountType
{
    Anonymous = 0,               // 匿名
    Registered = 1,              // 注册用户
    SianWeibo = 2,               // 新浪微博
    QQ = 3,                      // 腾讯
    TencentWeibo = 4,            // 腾讯微博
    ND91 = 5,                    // 91用户
    Type1 = 6,                   // 自定义1
    Type2 = 7,                   // 自定义2
    Type3 = 8,                   // 自定义3
    Type4 = 9,                   // 自定义4
    Type5 = 10,                  // 自定义5
    Type6 = 11,                  // 自定义6
    Type7 = 12,                  // 自定义7
    Type8 = 13,                  // 自定义8
    Type9 = 14,                  // 自定义9
    Type10 = 15                  // 自定义10
}

public enum DCGender
{
    Unknown = 0,             // 保密
    Male = 1,                // 男性
    Female = 2              // 女性
}
/// <summary>
/// Starts at 1; no task type has the value 0.
/// </summary>
public enum DCTaskType
{
    GuideLine = 1,           // 新手引导
    MainLine = 2,            // 主线任务
    BranchLine = 3,          // 支线任务
    Daily = 4,               // 日常任务
    Activity = 5,            // 活动任务
    Other = 6                // 其他任务
}
