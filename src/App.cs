namespace FlowMap
{
    using System.Windows;

    /// <summary>
    /// 应用程序类：program.Main 创建它并运行主窗口
    /// </summary>
    public class App : Application
    {
    }
}
