/*
 * Exercises three core services. The IOC container is tested with a view interface of the test's
 * own. ControlCmdData loads a command table from its JSON file. CreateVM writes view model code to
 * Trace output, which is read here through a capturing listener that is always removed afterwards.
 */
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class ContainerTests
    {
        // a view kind of its own, so the views the main program registers don't stand in the way
        public interface ITestView : IView { }

        /// <summary>
        /// A minimal view: ViewContent returns the view itself and the methods do nothing.
        /// </summary>
        public class ViewA : ITestView
        {
            public string ViewName => "A";
            public string ViewTitle { get; set; }
            public object ViewContent => this;
            public bool IsUserView => true;
            public void SetUserPower() { }
            public void CloseView() { }
            public void Translate() { }
            public void SetStop(bool flag) { }
        }

        [Fact]
        public void IocRegistersAndResolvesViews()
        {
            IOC.Default.Register<ITestView, ViewA>();
            // Looking up the implementation's full name returns its type; an unknown name gives
            // null.
            Assert.Equal(typeof(ViewA), IOC.Default.GetInterface<ITestView>(typeof(ViewA).FullName));
            Assert.Null(IOC.Default.GetInterface<ITestView>("No.Such.View"));
            // Without a key the same object comes back each time, while different keys give
            // different objects.
            Assert.Same(IOC.Default.GetInstance<ITestView>(), IOC.Default.GetInstance<ITestView>());
            Assert.NotSame(IOC.Default.GetInstance<ITestView>("one"), IOC.Default.GetInstance<ITestView>("two"));
        }

        [Fact]
        public void ControlCmdDataLoadsItsCommandTable()
        {
            string path = ControlCmdData.CmdAnalyseFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // One command type, Run, with one item whose data source States maps index 2 to
            // Running.
            File.WriteAllText(path, "{\"SettingDs\":{\"Run\":{\"Cmd\":\"0x10\",\"CmdLs\":[{\"ID\":1,\"Name\":\"State\",\"Length\":1,\"DataSouceName\":\"States\"}]}}," +
                "\"DataSourceDs\":{\"States\":[{\"Title\":\"s\",\"Index\":2,\"Content\":\"Running\"}]}}");

            Assert.True(ControlCmdData.LoadSetting());
            Assert.Equal("0x10", ControlCmdData.GetDataType("Run").Cmd);
            Assert.Equal("States", ControlCmdData.GetcmdTypeLst()[0].CmdLs[0].DataSouceName);
            // Source lookup by index: 2 finds Running, and 9 finds nothing and gives an empty
            // string rather than null.
            Assert.Equal("Running", ControlCmdData.GetDataSource("2", "States"));
            Assert.Equal("", ControlCmdData.GetDataSource("9", "States"));
            // An unknown command type gives null.
            Assert.Null(ControlCmdData.GetDataType("Stop"));
        }

        /// <summary>
        /// Collects everything written to Trace while it is registered.
        /// </summary>
        private class Capture : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();
            public override void Write(string message) => Text.Append(message);
            public override void WriteLine(string message) => Text.AppendLine(message);
        }

        [Fact]
        public void CreateVmWritesTheViewModelCode()
        {
            string src = Path.Combine(Path.GetTempPath(), "core-" + Path.GetRandomFileName() + ".cs");
            // This source file supplies the doc comments that CreateVM copies into the generated
            // code.
            File.WriteAllLines(src, new[]
            {
                "namespace X {", "    /// <summary>", "    /// 指令传输日志", "    /// </summary>", "    public class CommandNLog : BaseEntity {",
                "        /// <summary>", "        /// 消息内容", "        /// </summary>", "        public string Msg { get; set; }", "    }", "}"
            });
            var capture = new Capture();
            Trace.Listeners.Add(capture);
            try
            {
                UIHelpAttribute.CreateVM(typeof(CommandNLog), src, true);
            }
            finally
            {
                // Removed in finally, so a failed generation does not leave the listener catching
                // later Trace output.
                Trace.Listeners.Remove(capture);
            }
            string code = capture.Text.ToString();
            Assert.Contains("public class VM_CommandNLog : ViewModelBase", code);
            Assert.Contains("/// 消息内容", code);
            // Each property becomes a wrapper over _DataModel that raises a change notice with the
            // property's name.
            Assert.Contains("public String Msg {get { return  _DataModel.Msg;} set { _DataModel.Msg = value; RaisePropertyChanged(\"Msg\"); } }", code);
        }
    }
}
