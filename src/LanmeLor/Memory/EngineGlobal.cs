namespace LanmeLor.Memory
{
    public static class EngineGlobal
    {
        /// <summary>
        /// 遊戲名稱的字數 (ReadCharS / WriteCharS of a game name)
        /// </summary>
        public const int MAXGAMENAME = 30;
    }
}
