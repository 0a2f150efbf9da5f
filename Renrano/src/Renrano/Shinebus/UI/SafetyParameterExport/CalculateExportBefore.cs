/*
 * Plain data types for exporting safety parameters. They hold the rows shown on screen, one
 * parameter's registers, limits and scaling, the paths and sheet names of the safety-rule files,
 * and the device and model details read before an export. DefaultModel is the only type with
 * behaviour. Setting VoltBalabce stores the value and then passes the property name to the
 * ActionMessage callback. HasPropertyChangeAsync listens to that callback and completes with true
 * when the named property is reported, or with false once a timer runs out.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Core.Base;
using Renrano.Core.DataModel;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    /// <summary>
    /// Holds no state and has only an empty parameterless constructor, so creating it has no
    /// effect.
    /// </summary>
    public class CalculateExportBefore
    {
        public CalculateExportBefore()
        {

        }
    }
    /// <summary>
    /// 画面显示的对象
    /// </summary>
    public class CalculateExportBeforeSerial
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string Num { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        public string NewModel { get; set; }
        public string OldModel { get; set; }
        public string NameChinese { get; set; }
        public string DTCDefault { get; set; }
    }

    /// <summary>
    /// Describes one safety parameter. It keeps the old and new register, the external name, the
    /// length, the upper and lower limits and the type. It also keeps the scaling fields and the
    /// real, differing and calculated values. Every limit and value is stored as a string, so
    /// callers must parse them before comparing numbers.
    /// </summary>
    public class SafetyParameterModel
    {
        /// <summary>
        /// 原来寄存器
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 新的寄存器
        /// </summary>
        public string NewAddress { get; set; }
        /// <summary>
        /// 外部参数名称
        /// </summary>
        public string ParameterName { get; set; }
        /// <summary>
        /// 中文外部参数名
        /// </summary>
        public string ChineseName { get; set; }
        /// <summary>
        /// 数据长度
        /// </summary>
        public string Length { get; set; }
        /// <summary>
        /// 上限
        /// </summary>
        public string Up { get; set; }
        /// <summary>
        /// 下限
        /// </summary>
        public string Load { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public CDataType DataTypeSamplEnum { get; set; }
        /// <summary>
        /// 最后获取结果量纲 例如功率 压差
        /// </summary>
        public string strdataFilnal { get; set; } = string.Empty;
        /// <summary>
        /// 单位
        /// </summary>
        public string Uint { get; set; }
        public string DataType { get; set; }
        public string Power { get; set; } = string.Empty;
        public string Offset { get; set; } = string.Empty;
        public List<string> strings { get; set; }
        /// <summary>
        /// A public field rather than a property. Code that reads only properties, such as
        /// reflection through GetProperties, will not see it. It starts at 0.
        /// </summary>
        public int Index = 0;
        public string RealValue { get; set; } = string.Empty;
        public string DifferentValue { get; set; } = string.Empty;
        public string CalculatedValue { get; set; } = string.Empty;

    }

    /// <summary>
    /// Has the same members as SystemSafetyParametFileConfig, but the two are separate types. A
    /// value of one cannot be assigned to the other without copying each member.
    /// </summary>
    public class FileConfig
    {
        /// <summary>
        /// 客户自定义模式下安规文件路径
        /// </summary>
        public string FileModeCustom_Mode1 { get; set; }
        /// <summary>
        /// 安规模式下的安规文件路径
        /// </summary>
        public string FileModeSafetyMode_2 { get; set; }
        /// <summary>
        /// 编码文件路径
        /// </summary>
        public string CodeDirectoryInfo { get; set; }
        /// <summary>
        /// 固定数量大小
        /// </summary>
        public string FixedCountSizeof { get; set; }
        /// <summary>
        /// 安规文件读取sheet
        /// </summary>
        public string FileInfoSheetName { get; set; }
        /// <summary>
        /// 安规参数的sheet
        /// </summary>
        public string SafetyParameterSheetName { get; set; }

        public string CreateMode { get; set; }

    }


    /// <summary>
    /// Holds the device and model information gathered before safety parameters are read from
    /// Excel. Its ActionMessage callback is the hook that HasPropertyChangeAsync listens on.
    /// </summary>
    public class DefaultModel
    {
        /// <summary>
        /// Receives the name of a changed property. The call is null-conditional, so setting a
        /// property with no listener attached is allowed. Within this class only the VoltBalabce
        /// setter raises it.
        /// </summary>
        public Action<string> ActionMessage { get; set; }
        /// <summary>
        /// 安规参数读取之前首先设置的 用于Excel读取
        /// </summary>
        [UIHelp("系统信息", " 电压基准值", 1000, EnTitleString = "PMSystemInfo", EnString = "DSPVersionNum")]
        public double VoltBalabce 
        {
            get { return VBalabce; } 
            set
            {
                VBalabce = value;
                // Runs after the backing field is written, so a listener reading VoltBalabce sees
                // the new value. It fires on every set, even when the value is the same.
                ActionMessage?.Invoke(nameof(VoltBalabce));
            }
        }
        /// <summary>
        /// Backing field for VoltBalabce. Writing it directly skips the ActionMessage notification.
        /// </summary>
        private double VBalabce;
        /// <summary>
        /// 安规参数读取之前首先设置的 用于Excel读取
        /// </summary>
        [UIHelp("系统信息", " DTC", 1000, EnTitleString = "PMSystemInfo", EnString = "DSPVersionNum", StartAdd=43)]
        public string DTC { get; set; }
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool is60HZ { get; set; }=false;
        /// <summary>
        /// 验证是否兼容机型..如果Excel里面有机型的话 需要判断是否一致 包括软件版本
        /// </summary>
        public bool IsCompatibleModel { get; set; }
        public bool IsCompatibleParameterSheet { get; set; }
        /// <summary>
        /// 完整机型确认
        /// </summary>

        [UIHelp("PM系统信息", "安规号", 1000, EnTitleString = "PMSystemInfo", EnString = "DSPVersionNum", ColumnCount=3)]
        public string ModelNumber { get; set; }
        public string Chinesename { get; set; }
        public string Remark { get; set; }
        public string sSn30 { get; set; }
        public string sVersion { get; set; }
        public string sCommuVersion { get; set; }
        public string sInvModule { get; set; }
        public string sModbusVersion { get; set; }
        public string sVersionIn { get; set; }
        public string FirmwareVersion { get; set; }
        public string M3_Ver { get; set; }
        public string M3_FW { get; set; }
        /// <summary>
        /// 机型编号数字，这是用户选择需要的机型---37.44.33.34 
        /// </summary>
        public string TotalModelNumber { get; set; }
        public string CurrentModelNumber { get; set; }
        /// <summary>
        /// 查询对应安规需要选择的安规编号
        /// </summary>
        public string CurrentCountryModelNumber { get; set; }

        /// <summary>
        /// 需要跳转到文件中查找的名字
        /// </summary>
        public string CurrentCountryModelActual { get; set; }

        /// <summary>
        /// 从安规编号去文件找到的对应的实际名字
        /// </summary>
        public string CurrentCountryModelStringShow { get; set; }

        public string RegionNum { get; set; }

        /// <summary>
        /// 机型编号字母，这是档位选择之后的输入框
        /// </summary>
        public string CurrentNumModelNumber { get; set; }

        public byte[] Password { get; set; }
        public ushort DefaulParameterSafety { get; set; }
        public bool IsPasswordSuccessful { get; set; }
        public bool IsSetDefaultParameterSuccessful { get; set; }
        public string TotalModelNumbersetting { get; set; }
        public bool tosetPara { get; set; }
        public string ModelNumberToSet { get; set; }
        public string SpaecialData { get; set; }
        public string Sequence { get; set; }
        public string version { get; set; }
        /// <summary>
        /// Defaults to 0 until a caller sets a row.
        /// </summary>
        public int CurrentExcelRow { get; set; } = 0;
        /// <summary>
        /// 这是对应的型号库里可以更改的列表
        /// </summary>
        public List<string> listModelData = new List<string>()
        {
            "SBDTPUM",
            "ABDTPUMS"
        };
        /// <summary>
        /// Resolves to true if ActionMessage reports Pname before DelayTime passes, and to false
        /// otherwise. The event handler is attached only when the merged sequence is awaited. A
        /// change raised before this call is therefore missed, and the call must start before the
        /// property is set. Example: with Pname "VoltBalabce" and a two-second delay, setting
        /// VoltBalabce within two seconds gives true; doing nothing gives false.
        /// </summary>
        public static async Task<bool> HasPropertyChangeAsync(string Pname, DefaultModel viewModel, TimeSpan DelayTime, CancellationToken cancellationToken)

        {
            // Linked to the caller's token. Cancelling either token ends the infinite Task.Delay,
            // and through TakeUntil that stops both sequences instead of leaving them waiting. The
            // using block disposes the source once the first value arrives.
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // Maps only notifications whose text equals Pname to true. Other property names
                // are ignored. Equals here is an ordinal, case-sensitive string comparison.
                var propertyChanged = Observable.FromEvent<Action<string>, string>(h => viewModel.ActionMessage += h, h => viewModel.ActionMessage -= h)
                        .Where(o => o.Equals(Pname)).Select(o => true)
                        .TakeUntil(Observable.FromAsync(async () => await Task.Delay(-1, linkedCts.Token)))
                        ;

                // Produces a single false after DelayTime. This gives the method an upper bound on
                // how long it waits.
                var timeout = Observable.Timer(DelayTime).Select(o => false)
                        .TakeUntil(Observable.FromAsync(async () => await Task.Delay(-1, linkedCts.Token)))
                        ;

                // Merge lets whichever sequence emits first win. FirstAsync takes that value and
                // then unsubscribes, which also detaches the ActionMessage handler.
                return await Observable.Merge(propertyChanged, timeout).FirstAsync();
            }


        }






    }
    /// <summary>
    /// Has the same members as FileConfig: the rule-file paths for the custom and safety modes, the
    /// code directory, a fixed count, two sheet names and the create mode.
    /// </summary>
    public class SystemSafetyParametFileConfig
    {
        /// <summary>
        /// 客户自定义模式下安规文件路径
        /// </summary>
        public string FileModeCustom_Mode1 { get; set; }
        /// <summary>
        /// 安规模式下的安规文件路径
        /// </summary>
        public string FileModeSafetyMode_2 { get; set; }
        /// <summary>
        /// 编码文件路径
        /// </summary>
        public string CodeDirectoryInfo { get; set; }
        /// <summary>
        /// 固定数量大小
        /// </summary>
        public string FixedCountSizeof { get; set; }
        /// <summary>
        /// 安规文件读取sheet
        /// </summary>
        public string FileInfoSheetName { get; set; }
        /// <summary>
        /// 安规参数的sheet
        /// </summary>
        public string SafetyParameterSheetName { get; set; }

        public string CreateMode { get; set; }

    }

}
