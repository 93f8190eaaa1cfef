namespace Dravonix.Unity
{
    /// <summary>
    /// Numbered explicitly, so these values keep their meaning even if members are reordered.
    /// </summary>
    public enum GameStateType
    {
        NotBootUpNoState = 0, // 未启动
        BootUp = 1, // 启动结束，打开登录界面
        CreateRole = 2, // 角色创建
        MainMenu = 3, // 主菜单
        Fight = 4, // 战斗界面
        FightResult = 5, // 战斗结果
        StartFilm = 6, // 动画播放
    }

}
