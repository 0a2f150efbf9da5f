/*
 * Declares UI metadata attributes and a helper that writes view-model source text. UIAliasName
 * carries an alias string, and two marker attributes carry no data. UIHelpAttribute's many
 * constructors each fill a different subset of its public fields, and the rest keep sentinel
 * defaults such as Length -1 and Max float.MaxValue. Its static CreateVM reads a model's source
 * file and takes the class summary from GetSummary. 模型转换 then emits one wrapper member per
 * property or field. CreateVM wraps these in a VM_ class whose ClearValue resets each member
 * through DefaultForType, and sends the result to debug output.
 */
namespace Renrano.Core.Base
{
    using Renrano.Core.DataModel;
    using System;
    using System.IO;
    using System.Linq.Expressions;
    using System.Diagnostics;
    using System.Text;
    [AttributeUsage(AttributeTargets.All)]
    public class UIAliasName : Attribute
    {
        /// <summary>
        /// Alias text is kept exactly as passed to the constructor; no lookup or translation
        /// happens here.
        /// </summary>
        public string AliasName;
        public UIAliasName(string aliasName)
        {
            this.AliasName = aliasName;
        }
    }
    /// <summary>
    /// A marker with no data and no AttributeUsage of its own, so the .NET defaults apply: any
    /// target, once per element.
    /// </summary>
    public class UIAliasNameNoUnite : Attribute
    {
        public UIAliasNameNoUnite()
        {
        }
    }

    /// <summary>
    /// Another data-free marker; only its presence on an element can be detected.
    /// </summary>
    public class UIAliasNameDisVisible : Attribute
    {
        public UIAliasNameDisVisible()
        {
        }
    }
    [AttributeUsage(AttributeTargets.All)]
    public class UIHelpAttribute : Attribute
    {
        /// <summary>
        /// lang and group are filled only by some constructors. The Langs overload stores the
        /// result of PubLangSer.Lang, while the string overloads store the key as given.
        /// </summary>
        public string lang;
        public string group;
        /// <summary>
        /// Set only by the two longest constructors, which copy the same rtu text into Remark as
        /// well.
        /// </summary>
        public string RUTInfo = null;
        public string GroupName = null;
        public string Title = null;
        /// <summary>
        /// Length -1, Max float.MaxValue and Min float.MinValue mean "not given" when a constructor
        /// omits them. DefValue also starts at float.MinValue, so a real default of exactly
        /// float.MinValue cannot be told apart from none.
        /// </summary>
        public int Length = -1;
        public float Max = float.MaxValue;
        public float Min = float.MinValue;
        public float DefValue = float.MinValue;
        public string Remark = null;
        public string Unit = null;
        public string Tips = null;
        public string TitleRemark = null;
        /// <summary>
        /// StartAdd, TypeCount and Ratio are set only by the constructor that takes add, TypeCount
        /// and Ratio; elsewhere they stay 0.
        /// </summary>
        public int StartAdd = 0;
        public int TypeCount = 0;
        public double Ratio = 0.0;
        public object BindingType = null;
        /// <summary>
        /// CtrlLength has no initializer, so outside the constructor that takes ctrlLength it holds
        /// the enum's zero value.
        /// </summary>
        public CtrlLength CtrlLength;
        public string EnString = "";
        /// <summary>
        /// No constructor here assigns CtrlDefaultLength; it can only be set as a named argument
        /// where the attribute is applied.
        /// </summary>
        public int CtrlDefaultLength;
        public int ColumnCount = 3;
        public bool isVisible = true;
        public string EnTitleString = "";

        /// <summary>
        /// 绑定的类型
        /// </summary>
        public CtrlType ctrlType = CtrlType.None;
        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="lang">绑定语言包资源</param>
        /// <param name="ctrlType">UI控类型</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(Langs lang, Langs langT, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            // lang and group both receive the same translated text from the first Langs argument,
            // while Title comes from the second; GroupName is not set by this overload.
            this.ctrlType = ctrlType;
            this.lang = PubLangSer.Lang(lang);
            this.Title = PubLangSer.Lang(langT);
            this.Remark = remark;
            this.group = PubLangSer.Lang(lang);
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="lang">绑定语言包资源</param>
        /// <param name="ctrlType">UI控类型</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(string lang, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            // The raw key doubles as Title; group and GroupName stay null.
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = lang;
            this.Remark = remark;
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="title">描述限制的属性</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(string title, string remark = null)
        {
            this.Title = title;
            this.Remark = remark;
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="title">描述限制的属性</param>
        /// <param name="length">input控件长度</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(string title, int length, string remark = null)
        {
            this.Length = length;
            this.Title = title;
            this.Remark = remark;
        }
        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="title">描述限制的属性</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(string title, float max, float min, string remark = null)
        {
            this.Title = title;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
        }
        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="title">描述限制的属性</param>
        /// <param name="length">input控件长度</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        public UIHelpAttribute(string title, int length, float max, float min)
        {
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
        }

        public UIHelpAttribute(string title, int length, float max, float min, string unit, CtrlType ctrlType = CtrlType.None, string remark = null)
        {
            // Like the previous overload, but it also records the unit, control type and remark;
            // lang and group stay null.
            this.ctrlType = ctrlType;
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
            this.Unit = unit;
        }

        public UIHelpAttribute(string lang, float max, float min, string unit, CtrlType ctrlType = CtrlType.None)
        {
            // Here the first string is stored as lang and reused as Title. The overload that takes
            // title, length, max, min and unit leaves lang null instead.
            this.ctrlType = ctrlType;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="title">描述限制的属性</param>
        /// <param name="length">input控件长度</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="unit">单位</param>
        /// <param name="remark">属性对应工具提示信息</param>
        public UIHelpAttribute(string group, string title, int length, float max, float min, string unit, string remark = null)
        {
            // group is written to both GroupName and group; lang stays null, and Title comes from
            // the separate title argument.
            this.GroupName = group;
            this.Title = title;
            this.Length = length;
            this.Max = max;
            this.Min = min;
            this.Remark = remark;
            this.Unit = unit;
            this.group = group;
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="lang">资源语言包key</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="unit">单位</param>
        public UIHelpAttribute(string group, string lang, float max, float min, string unit)
        {
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.Unit = unit;
        }
        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="lang">资源语言包key</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="defval">默认值</param>
        /// <param name="unit">单位</param>
        public UIHelpAttribute(string group, string lang, float max, float min, float defval, string unit, CtrlType ctrlType, string rtu = null, string Trtu = null, CtrlLength ctrlLength = CtrlLength.Default,
            string En = "", string EnTitle = "", int ColumnCount = 3, bool isvi = true)
        {
            // rtu feeds both RUTInfo and Remark, and the trailing optional arguments override the
            // CtrlLength, ColumnCount and isVisible defaults; StartAdd, TypeCount and Ratio stay
            // 0.
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.DefValue = defval;
            this.Unit = unit;
            this.RUTInfo = rtu;
            this.Remark = rtu;
            this.TitleRemark = Trtu;
            this.CtrlLength = ctrlLength;
            this.EnString = En;
            this.EnTitleString = EnTitle;
            this.ColumnCount = ColumnCount;
            this.isVisible = isvi;
        }

        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="lang">资源语言包key</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="defval">默认值</param>
        /// <param name="unit">单位</param>
        public UIHelpAttribute(string group, string lang, float max, float min, float defval, string unit, CtrlType ctrlType, int add, int TypeCount, double Ratio, string rtu = null,
            string Trtu = null, string En = "", string EnTitle = "")
        {
            // Same mapping as the previous overload, plus add stored as StartAdd; CtrlLength,
            // ColumnCount and isVisible are not touched.
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
            this.Min = min;
            this.DefValue = defval;
            this.Unit = unit;
            this.RUTInfo = rtu;
            this.Remark = rtu;
            this.TitleRemark = Trtu;
            this.StartAdd = add;
            this.TypeCount = TypeCount;
            this.Ratio = Ratio;
            this.EnString = En;
            this.EnTitleString = EnTitle;
        }
        /// <summary>
        /// 属性信息特性
        /// </summary>
        /// <param name="max">最大值</param>
        public UIHelpAttribute(string group, string lang, float max)
        {
            // Only an upper bound is given, so Min stays float.MinValue.
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
            this.Max = max;
        }
        /// <summary>
        /// 属性信息特性
        /// </summary>
        public UIHelpAttribute(string group, string lang, CtrlType ctrlType)
        {
            this.ctrlType = ctrlType;
            this.group = group;
            this.GroupName = group;
            this.lang = lang;
            this.Title = lang;
        }


        /// <summary>
        /// 创建数据模型--> 数据模型Vm
        /// </summary>
        /// <param name="type">数据模型的类型</param>
        /// <param name="classpath">数据模型的源文件路径</param>
        public static void CreateVM(Type type, string classpath, bool PropertyOrField, bool isShowUIHelp = false)
        {
            // Nothing is returned or written to disk; the generated class text only reaches
            // Debug.WriteLine at the end.
            StringBuilder model = new StringBuilder(500);
            string summary = "";
            int index = 0;
            // The whole source file is read first, and File.ReadAllLines throws if classpath does
            // not exist, so nothing is generated in that case.
            string[] lines = File.ReadAllLines(classpath);
            // The class summary is looked up with the key "class Name". index stays 0 because
            // GetSummary never assigns to it, so every later member lookup also scans from the
            // first line.
            summary = GetSummary("class " + type.Name, lines, ref index);


            string firstUIHelp = "";
            // firstUIHelp stays null unless isShowUIHelp is set. The DataModel setter below
            // emits RaisePropertyChanged(""), which WPF treats as "all properties changed".
            string srcModel = 模型转换(type, PropertyOrField, index, lines, isShowUIHelp, out firstUIHelp);


            model.AppendLine("/// <summary>");
            model.AppendLine("/// " + summary);
            model.AppendLine("/// <summary>");
            model.AppendLine("public class VM_" + type.Name + " : ViewModelBase");
            model.AppendLine("{");

            model.AppendLine("/// <summary>");
            model.AppendLine("/// 数据模型");
            model.AppendLine("/// <summary>");
            // The generated wrapper keeps the model in a public _DataModel field, and every
            // generated member reads and writes through it.
            model.AppendLine("public " + type.Name + " _DataModel=null;");

            model.AppendLine("/// <summary>");
            model.AppendLine("/// 数据模型");
            model.AppendLine("/// <summary>");
            model.AppendLine("public override object DataModel");
            model.AppendLine("{");
            model.AppendLine("get { return _DataModel; }");
            model.AppendLine("set{");
            // A null assignment is replaced with a new model instance before it reaches Set.
            model.AppendLine(" if (value == null) { value = new " + type.Name + "(); }");
            model.AppendLine("Set<" + type.Name + ">(ref _DataModel, (" + type.Name + ")value);");
            model.AppendLine(" RaisePropertyChanged(\"\");");
            model.AppendLine("}");
            model.AppendLine("}");
            // The parameterless constructor creates a new model. The other wraps a given instance
            // under a lowercased parameter name, e.g. type Pump gives parameter pump.
            model.AppendLine("public VM_" + type.Name + "()");
            model.AppendLine("{");
            model.AppendLine(" _DataModel = new " + type.Name + "();");
            model.AppendLine("}");
            model.AppendLine("public VM_" + type.Name + "(" + type.Name + " " + type.Name.ToLower() + ")");
            model.AppendLine("{");
            model.AppendLine(" _DataModel =" + type.Name.ToLower() + ";");
            model.AppendLine("}");
            model.AppendLine(srcModel);
            model.AppendLine("/// <summary>");
            model.AppendLine("/// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用");
            model.AppendLine("/// <summary>");
            model.AppendLine("public override void ClearValue(){");
            model.AppendLine(" base.ClearValue();");
            // ClearValue uses the same member source as 模型转换, so each wrapper gets a matching
            // reset line. For example, an int property Speed gives "Speed = default(Int32);" and a
            // string Name gives "Name = null;".
            if (PropertyOrField)
            {
                var props = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                foreach (var prop in props)
                {
                    var tar = prop.PropertyType;
                    model.AppendLine(string.Format("{0} = {1};", prop.Name, DefaultForType(tar)));
                }
            }
            else
            {
                // Type.GetFields() returns public fields, including static ones, whereas the
                // property branch asks for public instance properties only.
                System.Reflection.FieldInfo[] finfos = type.GetFields();
                foreach (var finfo in finfos)
                {
                    var tar = finfo.FieldType;
                    model.AppendLine(string.Format("{0} = {1};", finfo.Name, DefaultForType(tar)));
                }
            }
            model.AppendLine("}");

            model.AppendLine("}");

            Debug.WriteLine(model.ToString());
        }
        private static string 模型转换(Type type, bool PropertyOrField, int classindex, string[] lines, bool isShowUIHelp, out string firstUIHelp)
        {

            // Builds the wrapper body inside a #region: for each public member, in reflection
            // order, a summary, an optional UIHelp line and a pass-through member.
            StringBuilder src2dst = new StringBuilder(500);
            var props = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            System.Reflection.FieldInfo[] finfos = type.GetFields();
            string summary = "";
            // Assigned first so that the out parameter is set on every path.
            firstUIHelp = null;
            src2dst.AppendLine("#region " + type.Name + "模型转换");

            if (PropertyOrField)
            {

                foreach (var prop in props)
                {

                    src2dst.AppendLine("/// <summary>");
                    // An unmatched member name yields an empty "/// " comment line.
                    summary = GetSummary(prop.Name, lines, ref classindex);
                    src2dst.AppendLine("/// " + summary.Trim());
                    src2dst.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        // The emitted attribute always passes 200 and 0 and picks a unit from the
                        // summary text via GetUnit.
                        src2dst.AppendLine("[UIHelp(Langs." + prop.Name + ",200,0, " + GetUnit(summary) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = prop.Name;
                        }
                    }
                    // Properties cannot be passed by ref in C#, so this setter assigns through
                    // _DataModel and raises the change itself instead of calling Set.
                    src2dst.AppendLine("public " + prop.PropertyType.Name + " " + prop.Name + " {get { return  _DataModel." + prop.Name + ";} " +
                        "set { _DataModel." + prop.Name + " = value; RaisePropertyChanged(\"" + prop.Name + "\"); } }");
                    src2dst.AppendLine();
                }
            }
            else
            {

                foreach (var finfo in finfos)
                {

                    src2dst.AppendLine("/// <summary>");
                    summary = GetSummary(finfo.Name, lines, ref classindex);
                    src2dst.AppendLine("/// " + summary.Trim());
                    src2dst.AppendLine("/// <summary>");
                    if (isShowUIHelp)
                    {
                        src2dst.AppendLine("[UIHelp(Langs." + finfo.Name + ",200,0," + GetUnit(summary) + ")]");
                        if (string.IsNullOrEmpty(firstUIHelp))
                        {
                            firstUIHelp = finfo.Name;
                        }
                    }
                    // Fields can be passed by ref, so here the base Set helper receives the
                    // model's field directly.
                    src2dst.AppendLine("public " + finfo.FieldType.Name + " " + finfo.Name + " {get { return  _DataModel." + finfo.Name + ";} " +
                         "set { Set(ref _DataModel." + finfo.Name + ", value); } }");
                    src2dst.AppendLine();
                }
            }
            src2dst.AppendLine("#endregion " + type.Name + "模型转换");
            return src2dst.ToString();
        }

        /// <summary>
        /// Returns the name of a UnitType member as text for generated code. It checks the note in
        /// a fixed order and takes the first match: 温度 gives Temp, then 时间 gives TimeS, then 速
        /// gives Flow, and anything else also gives Flow. A note containing both 温度 and 时间
        /// therefore yields UnitType.Temp. note must not be null, since IndexOf is called on it.
        /// </summary>
        public static string GetUnit(string note)
        {
            string unit = "UnitType.Flow";
            if (note.IndexOf("温度") >= 0)
            {
                unit = "UnitType.Temp";
            }
            else if (note.IndexOf("时间") >= 0)
            {
                unit = "UnitType.TimeS";
            }
            else if (note.IndexOf("速") >= 0)
            {
                unit = "UnitType.Flow";
            }
            return unit;

        }

        /// <summary>
        /// Value types return the text default(TypeName) (int gives "default(Int32)"). Reference
        /// types return the literal text "null" for the generated source.
        /// </summary>
        public static object DefaultForType(Type targetType)
        {
            return targetType.IsValueType ? "default(" + targetType.Name + ")" : "null";
        }

        /// <summary>
        /// Finds the first line from classindex that contains a space followed by findkey at a
        /// position after 0. It then looks up to three lines above that line for a "///
        /// &lt;summary&gt;", "/// text", "/// &lt;/summary&gt;" block and returns the middle line's
        /// text after "///", trimmed. The offset k lets one or two lines, such as attributes, sit
        /// between the block and the declaration.
        /// </summary>
        private static string GetSummary(string findkey, string[] lines, ref int classindex)
        {
            for (int i = lines.Length, j = classindex; j < i; j++)
            {
                // Matching is by substring, so key Temp also matches a line declaring TempMax if
                // that line comes first.
                var keystr = " " + findkey;
                if (lines[j].IndexOf(keystr) > 0)
                {

                    for (int k = 0; k < 3; k++)
                    {
                        if (lines[j - k - 1].IndexOf("///") >= 0 && lines[j - k - 1].IndexOf("</summary>") >= 0
                            && lines[j - k - 2].IndexOf("///") >= 0
                            && lines[j - k - 3].IndexOf("///") >= 0 && lines[j - k - 3].IndexOf("<summary>") >= 0
                            )
                        {
                            var index = lines[j - k - 2].IndexOf("///");
                            // For the line "    /// Inlet flow", index is 4, so Substring starts
                            // at 7 and the result is trimmed to "Inlet flow".
                            return lines[j - k - 2].Substring(index + 3, lines[j - k - 2].Length - index - 3).Trim();
                        }
                    }

                    // Stops at the first line that matches the key, whether or not a summary block
                    // was found above it, and then returns "".
                    break;
                }
            }
            return "";
        }
    }
}
