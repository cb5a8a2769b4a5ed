namespace FileTypeRegisterManager
{
    using Microsoft.Win32;

    /// <summary>
    /// 文件类型注册信息
    /// </summary>
    public class FileTypeRegInfo
    {
        public string ExtendName { get; set; }  //扩展名，如 .flw

        public string Description { get; set; }  //文件类型说明

        public string IcoPath { get; set; }  //图标路径

        public string ExePath { get; set; }  //打开该类型文件的程序路径

        public FileTypeRegInfo(string extendName)
        {
            ExtendName = extendName;
        }
    }

    /// <summary>
    /// Associates a file extension with the program under HKEY_CURRENT_USER\Software\Classes (the
    /// user's own part of HKEY_CLASSES_ROOT, which needs no administrator rights), so that opening
    /// such a file starts the program with the file's path.
    /// </summary>
    public class FileTypeRegister
    {
        //当前用户的文件类型注册位置
        const string classesKey = @"Software\Classes\";

        //扩展名是否已关联
        public static bool FileTypeRegistered(string extendName)
        {
            using (RegistryKey extendKey = Registry.CurrentUser.OpenSubKey(classesKey + extendName))
            {
                return extendKey != null;
            }
        }

        //关联扩展名
        public static void RegisterFileType(FileTypeRegInfo regInfo)
        {
            // The extension's key names a file-type key made from it, for example .flw -> flwfile.
            string relationName = regInfo.ExtendName.Substring(1).ToLower() + "file";
            using (RegistryKey extendKey = Registry.CurrentUser.CreateSubKey(classesKey + regInfo.ExtendName))
            {
                extendKey.SetValue("", relationName);
            }
            using (RegistryKey relationKey = Registry.CurrentUser.CreateSubKey(classesKey + relationName))
            {
                relationKey.SetValue("", regInfo.Description);
                using (RegistryKey iconKey = relationKey.CreateSubKey("DefaultIcon"))
                {
                    iconKey.SetValue("", regInfo.IcoPath);
                }
                using (RegistryKey commandKey = relationKey.CreateSubKey(@"shell\open\command"))
                {
                    commandKey.SetValue("", "\"" + regInfo.ExePath + "\" \"%1\"");
                }
            }
        }
    }
}
