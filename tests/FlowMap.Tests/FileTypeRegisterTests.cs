/*
 * Checks that registering an extension creates the keys that associate it with the program, and
 * that FileTypeRegistered reports it afterwards.
 */
namespace FlowMap.Tests
{
    using FileTypeRegisterManager;
    using Microsoft.Win32;
    using Xunit;

    // Mono keeps a registry of its own, so the association that flowMap_Main.Grid_Loaded makes
    // is written and read here for real.
    public class FileTypeRegisterTests
    {
        [Fact]
        public void RegisterFileType_AssociatesTheExtensionWithTheProgram()
        {
            RegistryKey classes = Registry.CurrentUser.CreateSubKey(@"Software\Classes");
            // Both keys are removed first, without throwing if they are absent, so an earlier run
            // cannot decide the first check.
            classes.DeleteSubKeyTree(".flwtest", false);
            classes.DeleteSubKeyTree("flwtestfile", false);
            Assert.False(FileTypeRegister.FileTypeRegistered(".flwtest"));

            FileTypeRegInfo info = new FileTypeRegInfo(".flwtest");
            info.Description = "流量图测试文件";
            info.ExePath = "/opt/flow map/FlowMap.exe";
            info.IcoPath = "/opt/flow map/soft.ico";
            FileTypeRegister.RegisterFileType(info);

            Assert.True(FileTypeRegister.FileTypeRegistered(".flwtest"));
            // The extension key's default value names the file-type key, which holds the
            // description, icon and open command.
            string relationName = (string)classes.OpenSubKey(".flwtest").GetValue("");
            RegistryKey relationKey = classes.OpenSubKey(relationName);
            Assert.Equal("流量图测试文件", relationKey.GetValue(""));
            Assert.Equal(info.IcoPath, relationKey.OpenSubKey("DefaultIcon").GetValue(""));
            // The program path is quoted so a path with spaces stays one argument, followed by the
            // quoted file placeholder.
            Assert.Equal("\"/opt/flow map/FlowMap.exe\" \"%1\"", relationKey.OpenSubKey(@"shell\open\command").GetValue(""));
            Assert.False(FileTypeRegister.FileTypeRegistered(".flwnever"));
        }
    }
}
