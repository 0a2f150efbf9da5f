/*
 * Sets the main window's visible text for the current language and handles switching the device
 * type from the menu. The relabel method first runs InitialTranslate. It then takes most captions
 * from the ResourceManager it is given, by string key, and the rest from PubLangSer.Lang with a
 * Langs value, sometimes adding fixed suffixes such as a colon or a unit. The menu handler acts
 * only once isInitial is true. It reads the device key from the clicked item's Tag, passes it to
 * SwitchDevice and records the selection in form fields. stop cancels the token source held in
 * ctsReadDeviceInformation.
 */
namespace ShineBus
{
    using System;
    using System.Windows.Forms;
    using log4net;
    using SampleNet;
    using System.Net.Sockets;
    using Renrano.DuiHelpers;
    using Renrano.SQLite;
    using System.Collections.Concurrent;
    using Renrano.Core;
    using System.Text;
    using System.Reactive.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using Sunny.UI;
    using System.Management;
    using System.Data;
    using System.Drawing;
    using ScottPlot;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Drawing.Drawing2D;
    using Renrano.Core.Interface;
    using Microsoft.Win32;
    using System.Runtime.Hosting;

    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Rewrites captions for controls on every device page, using whatever culture the given
        /// ResourceManager resolves strings for. GetString returns null for a key that no culture
        /// in its fallback chain holds, so a missing key leaves the matching control without its
        /// translation. The assignments run in sequence. When one control is set twice, as
        /// label121, label124, label126, label130 and button_ParameterOrder are, the later line
        /// decides its final text.
        /// </summary>
        private void UpDataMainFormMenuLanguage(System.Resources.ResourceManager rm)
        {
            // Runs before every assignment below, so any caption it gives a control that this
            // method also sets is replaced by the value assigned here.
            InitialTranslate();

            // Captions come from two sources: rm.GetString looks text up by a literal key, often
            // the English caption itself, while PubLangSer.Lang takes a Langs enum value. rm must
            // not be null; after InitialTranslate, this first GetString call would throw
            // NullReferenceException.
            BtnReadDeviceInfo.Text = rm.GetString("Start");
            checkBox103.Text = PubLangSer.Lang(Langs.Enable);
            radioButton7.Text = PubLangSer.Lang(Langs.Sensor);
            tabPageBDCInfo.Text = PubLangSer.Lang(Langs.BDCInfo);
            tabPageFaultInfo.Text = PubLangSer.Lang(Langs.FaultInfo);
            groupBox35.Text = PubLangSer.Lang(Langs.ModInfo);
            // The colon is appended after translation, so it appears in every language and must
            // not be part of the translated Langs text, or it would show twice.
            label_dspSoftDebugVersionTitle.Text = PubLangSer.Lang(Langs.DspVersion) + ":";
            label615.Text = PubLangSer.Lang(Langs.TestSpeed) + ":";
            // This caption does not survive the method: button_ParameterOrder is set again from
            // the "correction" key further down, and that later value is what remains on the
            // button.
            button_ParameterOrder.Text = rm.GetString("customparam");
            BtnParaInfo.Text = rm.GetString("Operate");
            buttonhh.Text = rm.GetString("Start");
            BtnConfigSet.Text = rm.GetString("Set");
            BtnEventlog.Text = rm.GetString("Event log");
            button7.Text = rm.GetString("Read");
            button9.Text = rm.GetString("Update");
            button_NotSetBaud.Text = rm.GetString("Update");
            button_UpdateWithClearSysInfo.Text = rm.GetString("Update");
            Btn_DeviceInfo.Text = rm.GetString("Device Info");
            button11.Text = rm.GetString("Browse");
            button11.Text = rm.GetString("Browse");
            button13.Text = rm.GetString("Set");
            btn_read.Text = rm.GetString("Read");
            button16.Text = rm.GetString("Start");
            button19.Text = rm.GetString("Test");
            groupBox36.Text = rm.GetString("Status Info");
            checkBox_VisibleDiffcode.Text = PubLangSer.Lang(Langs.AutoDiffCode);
            checkBox_UpdateDiff.Text = PubLangSer.Lang(Langs.UpdateDiff);
            label_AtsVersionT.Text = PubLangSer.Lang(Langs.AtsSoftVer);
            label_STSVolt.Text = PubLangSer.Lang(Langs.STSVolt);
            labelSTSCurr.Text = PubLangSer.Lang(Langs.STSCurr);
            label_ACChargeEnable.Text = PubLangSer.Lang(Langs.ACChargeType) + ":";
            label596.Text = PubLangSer.Lang(Langs.ExternalVolt) + ":";
            label586.Text = PubLangSer.Lang(Langs.ExternalCurr) + ":";
            label578.Text = PubLangSer.Lang(Langs.ExternalFreq) + ":";
            label612.Text = PubLangSer.Lang(Langs.STSStatus) + ":";
            label681.Text = PubLangSer.Lang(Langs.STSError) + ":";
            button_AutoTestLog.Text = PubLangSer.Lang(Langs.TestLog);
            toolStripMenuItem_checkVersion.Text = PubLangSer.Lang(Langs.CheckVersion);
            buttonRecord.Text = rm.GetString("FW Update");
            button_timeSetting.Text = PubLangSer.Lang(Langs.Time);

            groupBox34.Text = PubLangSer.Lang(Langs.InternalComm);
            groupBox30.Text = PubLangSer.Lang(Langs.Shortcut);
            groupBox19.Text = PubLangSer.Lang(Langs.Sensor);

            btn_SPHdebug.Text = PubLangSer.Lang(Langs.ForceUpdate);

            buttonProductSetting.Text = rm.GetString("Settings");
            button_smartTest.Text = rm.GetString("Smart Diagnosis");
            buttonautoTest.Text = rm.GetString("AutoTest");
            button2.Text = rm.GetString("Read all");
            button70.Text = rm.GetString("Read all");
            Btn_HistoryBattery.Text = rm.GetString("History Energy");
            button47.Text = rm.GetString("Day");
            button48.Text = rm.GetString("Month");
            button49.Text = rm.GetString("Year");
            button50.Text = rm.GetString("Total");
            button52.Text = rm.GetString("Query");
            button41.Text = rm.GetString("Export Excel");
            button_HistoryData.Text = rm.GetString("History Data");
            button54.Text = rm.GetString("Export Excel");
            button57.Text = rm.GetString("Operate");
            button65.Text = rm.GetString("Export Excel");
            button65.Text = rm.GetString("Export Excel");
            button69.Text = rm.GetString("Import");
            button74.Text = rm.GetString("Export Excel");
            BtnsetCorrection.Text = rm.GetString("Set");
            btn_sphDebugSet.Text = rm.GetString("Set");
            button_ParameterOrder.Text = rm.GetString("correction");
            label898.Text = rm.GetString("correction");
            label1.Text = rm.GetString("Port:");
            // Keys such as "label2" are the control's own name rather than a phrase, so the text
            // shown depends only on what the resources hold under that exact name.
            label2.Text = rm.GetString("label2");
            label11.Text = rm.GetString("FW Ver:");
            label176.Text = rm.GetString("Com Ver:");
            label9.Text = rm.GetString("SN:");
            label10.Text = rm.GetString("Mode:");
            label12.Text = rm.GetString("Modbus Ver:");
            label13.Text = rm.GetString("Status:");
            label17.Text = rm.GetString("E Today:");
            label14.Text = rm.GetString("Pout Active(W):");
            label194.Text = rm.GetString("Error:");
            label196.Text = rm.GetString("Count down:");
            label18.Text = rm.GetString("E Total:");
            label95.Text = rm.GetString("Pout Apparent(VA):");
            label1693.Text = rm.GetString("label1693");
            label195.Text = rm.GetString("Warn:");
            label15.Text = rm.GetString("Volt(V)");
            label16.Text = rm.GetString("Curr(A)");
            label191.Text = rm.GetString("Power(VA)");
            label190.Text = rm.GetString("Freq(Hz)");
            label869.Text = rm.GetString("Volt(V)");
            label146.Text = rm.GetString("Volt(V)");
            label147.Text = rm.GetString("Curr(A)");
            label761.Text = rm.GetString("Power(W)");
            label189.Text = rm.GetString("Volt(V)");
            label197.Text = rm.GetString("Temp(℃)");
            label198.Text = rm.GetString("Derate Mode:");
            label193.Text = rm.GetString("label193");
            label20.Text = rm.GetString("label20");
            groupBox1.Text = rm.GetString("PV Info");
            groupBox2.Text = rm.GetString("System Info");
            groupBox3.Text = rm.GetString("Status Info");
            groupBox4.Text = rm.GetString("Info");
            groupBox6.Text = rm.GetString("AC Info");
            groupBox8.Text = rm.GetString("Inner Info");
            groupBox7.Text = rm.GetString("Inner Info");
            groupBox9.Text = rm.GetString("System Info");
            label114.Text = PubLangSer.Lang(Langs.TestBoard);
            groupBox11.Text = rm.GetString("Status Info");
            groupBox12.Text = rm.GetString("Battery Info");
            groupBox29.Text = rm.GetString("PV Info");
            groupBox24.Text = rm.GetString("System Info");
            groupBox27.Text = rm.GetString("Status Info");
            groupBox25.Text = rm.GetString("AC Info");
            groupBox23.Text = rm.GetString("Inner Info");
            groupBox28.Text = rm.GetString("String Info");
            groupBox26.Text = rm.GetString("FlyCapVolt Info");
            groupBox5.Text = rm.GetString("PV Info");
            groupBox13.Text = rm.GetString("System Info");
            groupBox14.Text = rm.GetString("AC Info");
            groupBox15.Text = rm.GetString("Status Info");
            groupBox16.Text = rm.GetString("String Info");
            groupBox18.Text = rm.GetString("PV Info");
            groupBox17.Text = rm.GetString("System Info");
            SPHACInfo.Text = rm.GetString("AC Info");
            groupBox20.Text = rm.GetString("Battery Info");
            groupBox21.Text = rm.GetString("OffGrid Info");
            groupBox31.Text = rm.GetString("Energy Info");
            label202.Text = rm.GetString("Inner1");
            // Only the Temp part is translated; the "Boost" literal is placed directly in front of
            // it with no separator added, so that prefix reads the same in every language.
            label3.Text = "Boost" + PubLangSer.Lang(Langs.Temp);
            label76.Text = rm.GetString("FW Ver:");
            label78.Text = rm.GetString("SN:");
            label86.Text = rm.GetString("Mode:");
            label900.Text = rm.GetString("M3 Ver:");
            label74.Text = rm.GetString("BMS Ver:");
            label127.Text = rm.GetString("Status:");
            label129.Text = rm.GetString("Work mode:");
            label133.Text = rm.GetString("Pchar(W):");
            label125.Text = rm.GetString("Pdischar(W):");
            label123.Text = rm.GetString("Error:");
            // label121, label130, label126 and label124 get captions here but are assigned again
            // further down from the "EchargeToday:", "EdischargeToday:", "EchargeTotal:" and
            // "EdischargeTotal:" keys, and those later values are the ones left showing.
            label121.Text = rm.GetString("label121");
            label130.Text = rm.GetString("DischarToday(kWh):");
            label126.Text = rm.GetString("label126");
            label124.Text = rm.GetString("label124");
            label122.Text = rm.GetString("Warn:");
            label33.Text = rm.GetString("label33");
            label21.Text = rm.GetString("label21");
            label37.Text = rm.GetString("label37");
            label39.Text = rm.GetString("Work mode:");
            label40.Text = rm.GetString("Status:");
            label41.Text = rm.GetString("label41");
            label42.Text = rm.GetString("label42");
            label43.Text = rm.GetString("label43");
            label44.Text = rm.GetString("label44");
            label46.Text = rm.GetString("label46");
            label73.Text = rm.GetString("label73");
            label136.Text = rm.GetString("label136");
            label57.Text = rm.GetString("label57");

            label259.Text = rm.GetString("Start");
            label257.Text = rm.GetString("End");

            label241.Text = rm.GetString("label241");

            checkBox95.Text = rm.GetString("Read");
            checkBox96.Text = rm.GetString("Enable");

            checkBox6.Text = rm.GetString("Read");
            checkBox7.Text = rm.GetString("Enable");
            checkBox8.Text = rm.GetString("Enable");
            checkBox9.Text = rm.GetString("Read");
            checkBox10.Text = rm.GetString("Enable");
            checkBox11.Text = rm.GetString("Read");
            checkBox12.Text = rm.GetString("Enable");
            checkBox13.Text = rm.GetString("Read");
            checkBox14.Text = rm.GetString("Enable");
            checkBox15.Text = rm.GetString("Read");
            checkBox16.Text = rm.GetString("Enable");
            checkBox17.Text = rm.GetString("Read");
            checkBox18.Text = rm.GetString("Enable");
            checkBox19.Text = rm.GetString("Read");
            checkBox20.Text = rm.GetString("Enable");
            checkBox21.Text = rm.GetString("Read");
            checkBox22.Text = rm.GetString("Enable");
            checkBox23.Text = rm.GetString("Read");
            // Both arrays are walked with one index bounded by the first array's length, so they
            // must keep the same number of boxes (nine each here). A shorter second array would
            // throw IndexOutOfRangeException, and a longer one would leave its extra boxes
            // unlabeled.
            CheckBox[] checkBoxsArr = { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90, checkBox91, checkBox92, checkBox93, checkBox94 };
            CheckBox[] checkBoxsArr2 = { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108, checkBox109, checkBox110, checkBox111, checkBox112 };
            for (int i = 0; i < checkBoxsArr.Length; i++)
            {
                checkBoxsArr[i].Text = rm.GetString("Yes");
                checkBoxsArr2[i].Text = rm.GetString("Yes");
            }

            // This block and the one starting at label703 use the same four keys, so both panels
            // always show matching captions.
            label25.Text = rm.GetString("Configuration:");
            label26.Text = rm.GetString("Value:");
            label27.Text = rm.GetString("Remarks:");
            label29.Text = rm.GetString("Step:");

            label703.Text = rm.GetString("Configuration:");
            label702.Text = rm.GetString("Value:");
            label707.Text = rm.GetString("Remarks:");
            label706.Text = rm.GetString("Step:");

            label718.Text = rm.GetString("Battery Capacity ADD:");
            label719.Text = rm.GetString("BackupWarning:");
            label720.Text = rm.GetString("SGIPCyclCnt:");
            label721.Text = rm.GetString("uwBatCycleCntPre:");
            label722.Text = rm.GetString("SGIPStartCyclCnt:");
            label723.Text = rm.GetString("SGIPStartDateTime:");

            label712.Text = rm.GetString("BatErrorUnion:");
            label23.Text = rm.GetString("PosBusFilter:");
            label24.Text = rm.GetString("NegBusFilter:");
            label58.Text = rm.GetString("BusVoltAvg:");
            label68.Text = rm.GetString("PosBbCurrent:");
            label69.Text = rm.GetString("NegBbCurrent:");
            label70.Text = rm.GetString("BatVoltAvg:");
            label71.Text = rm.GetString("BatCurrentAvg:");
            label72.Text = rm.GetString("NtcTemp:");
            label121.Text = rm.GetString("EchargeToday:");
            label130.Text = rm.GetString("EdischargeToday:");
            label126.Text = rm.GetString("EchargeTotal:");
            label124.Text = rm.GetString("EdischargeTotal:");

            label876.Text = rm.GetString("BusRef:");
            label28.Text = rm.GetString("label28");
            label30.Text = rm.GetString("label30");
            label31.Text = rm.GetString("label31");
            label32.Text = rm.GetString("label32");
            label156.Text = rm.GetString("label156");
            label155.Text = rm.GetString("Value:");
            label154.Text = rm.GetString("Remarks:");
            label153.Text = rm.GetString("label153");

            checkBox1.Text = rm.GetString("Read");
            checkBox2.Text = rm.GetString("Auto start");
            checkBox3.Text = rm.GetString("Read");
            checkBox4.Text = rm.GetString("Auto start");
            checkBox83.Text = rm.GetString("Read");
            checkBox82.Text = rm.GetString("Auto start");

            label164.Text = rm.GetString("label164");
            label163.Text = rm.GetString("label163");
            label162.Text = rm.GetString("label162");
            label175.Text = rm.GetString("Mode:");
            label173.Text = rm.GetString("label173");
            label169.Text = rm.GetString("label169");
            label174.Text = rm.GetString("SN:");
            label172.Text = rm.GetString("label172");
            label168.Text = rm.GetString("label168");

            label666.Text = rm.GetString("Target:");
            label238.Text = rm.GetString("SN:");
            label237.Text = rm.GetString("Mode:");
            label235.Text = rm.GetString("label235");
            label233.Text = rm.GetString("label233");
            label236.Text = rm.GetString("label236");
            label234.Text = rm.GetString("label234");
            label232.Text = rm.GetString("label232");
            label231.Text = rm.GetString("label231");
            label178.Text = rm.GetString("label178");

            语言ToolStripMenuItem.Text = rm.GetString("ToolStripMenuItemLan");
            // These two are fields, not controls. The translated strings are stored so that any
            // later use of them gets the language that was active at this method's last call,
            // unless something else reassigns them.
            sTipsJump = rm.GetString("sTipsJump");
            sTipsTitle = rm.GetString("sTipsTitle");
            label405.Text = rm.GetString("Mode:");
            label664.Text = rm.GetString("Start");
            label663.Text = rm.GetString("End");

            label403.Text = rm.GetString("AC charge enable");
            label402.Text = rm.GetString("Charge power percent");
            label401.Text = rm.GetString("Charge stop SOC");
            label665.Text = rm.GetString("Discharge power percent");
            label406.Text = rm.GetString("Discharge stop SOC");

            checkBox62.Text = rm.GetString("Enable");
            checkBox60.Text = rm.GetString("Enable");
            checkBox61.Text = rm.GetString("Enable");
            checkBox54.Text = rm.GetString("Read");
            checkBox55.Text = rm.GetString("Read");
            checkBox56.Text = rm.GetString("Read");
            checkBox57.Text = rm.GetString("Read");
            checkBox58.Text = rm.GetString("Read");
            checkBox59.Text = rm.GetString("Read");
            button34.Text = rm.GetString("Set");
            button36.Text = rm.GetString("Set");
            button37.Text = rm.GetString("Set");

            //三相第一台
            label497.Text = rm.GetString("FW Ver:");
            label495.Text = rm.GetString("Com Ver:");
            label499.Text = rm.GetString("SN:");
            label500.Text = rm.GetString("Mode:");
            label501.Text = rm.GetString("Modbus Ver:");
            label567.Text = rm.GetString("Status:");
            label569.Text = rm.GetString("E Today:");
            label570.Text = rm.GetString("E PV total:");
            label382.Text = rm.GetString("E Total:");
            label573.Text = rm.GetString("Pout Active(W):");
            label563.Text = rm.GetString("Error:");
            label561.Text = rm.GetString("Count down:");
            label566.Text = rm.GetString("Pout Apparent(VA):");
            label564.Text = rm.GetString("PV workmode:");
            label562.Text = rm.GetString("Warn:");

            label627.Text = rm.GetString("Curr(A)");
            label628.Text = rm.GetString("Volt(V)");
            label818.Text = rm.GetString("Power(W)");
            label819.Text = rm.GetString("Volt(V)");
            label820.Text = rm.GetString("Curr(A)");
            label821.Text = rm.GetString("Power(W)");
            label518.Text = rm.GetString("Volt(V)");
            label519.Text = rm.GetString("Curr(A)");
            label509.Text = rm.GetString("Power(VA)");
            label510.Text = rm.GetString("Freq(Hz)");
            label494.Text = rm.GetString("Volt(V)");

            label540.Text = rm.GetString("PID error:");
            label541.Text = rm.GetString("PID status:");
            label542.Text = rm.GetString("PID Curr(mA):");
            label543.Text = rm.GetString("PID Volt(V):");
            label488.Text = rm.GetString("Inner1");
            label485.Text = rm.GetString("Inner2");
            label492.Text = rm.GetString("Derate Mode:");
            label493.Text = rm.GetString("Temp(℃)");

            //三相二台
            label377.Text = rm.GetString("SN:");
            label375.Text = rm.GetString("Mode:");
            label373.Text = rm.GetString("FW Ver:");
            label371.Text = rm.GetString("Com Ver:");
            label653.Text = rm.GetString("Modbus Ver:");
            label380.Text = rm.GetString("Status:");
            label330.Text = rm.GetString("Run time:");
            label886.Text = rm.GetString("Esystem today");
            label887.Text = rm.GetString("Esystem total");
            label888.Text = rm.GetString("Eself today");
            label889.Text = rm.GetString("Eself total");

            label417.Text = rm.GetString("Volt(V)");
            label425.Text = rm.GetString("Curr(A)");
            label426.Text = rm.GetString("Power(VA)");
            label332.Text = rm.GetString("Freq(Hz)");
            label378.Text = rm.GetString("Pout Active(W):");
            label423.Text = rm.GetString("Pout Apparent(VA):");
            label437.Text = rm.GetString("Power(W)");
            label354.Text = rm.GetString("Volt(V)");

            label661.Text = rm.GetString("Temp(℃)");

            // BatChg and BatDchg are translated, while the "(W):" unit and colon are appended as a
            // fixed suffix outside the translation.
            label351.Text = PubLangSer.Lang(Langs.BatChg) + "(W):";
            label356.Text = PubLangSer.Lang(Langs.BatDchg) + "(W):";

            label414.Text = rm.GetString("Volt(V)");
            label369.Text = rm.GetString("Curr(A)");
            label381.Text = PubLangSer.Lang(Langs.ComPowerState);

            label443.Text = rm.GetString("Volt(V)");
            label446.Text = rm.GetString("Curr(A)");
            label448.Text = rm.GetString("Power(VA)");
            label339.Text = rm.GetString("Freq(Hz)");
            label374.Text = rm.GetString("Power(W)");

            // Two separately translated Langs values joined by a single space; each is looked up
            // on its own, so the combined word order stays the same in every language.
            groupBox10.Text = PubLangSer.Lang(Langs.Ats) + " " + PubLangSer.Lang(Langs.AcOut);
            label100.Text = rm.GetString("Volt(V)");
            label103.Text = rm.GetString("Curr(A)");
            label91.Text = rm.GetString("Power(W)");
            // label110 gets a fixed "(VA)" suffix with no colon, unlike the "(W):" labels above,
            // so the punctuation differs between these captions in every language.
            label110.Text = PubLangSer.Lang(Langs.AtsIn) + "(VA)";
            label35.Text = rm.GetString("Freq(Hz)");

            label101.Text = PubLangSer.Lang(Langs.InRate) + "(%)";
            label359.Text = rm.GetString("E PV today:");
            label370.Text = rm.GetString("E PV total:");
            label345.Text = rm.GetString("E charge today:");
            label343.Text = rm.GetString("E charge total:");
            label349.Text = rm.GetString("E discharge today:");
            label347.Text = rm.GetString("E discharge total:");
            label427.Text = rm.GetString("E fromGrid today:");
            label428.Text = rm.GetString("E fromGrid total:");
            label655.Text = rm.GetString("E toGrid today:");
            label658.Text = rm.GetString("E toGrid total:");
            label337.Text = rm.GetString("E Load today:");
            label659.Text = rm.GetString("E Load total:");

            //单相一台
            label254.Text = rm.GetString("SN:");
            label255.Text = rm.GetString("Mode:");
            label252.Text = rm.GetString("FW Ver:");
            label250.Text = rm.GetString("Com Ver:");
            label256.Text = rm.GetString("Modbus Ver:");
            label295.Text = rm.GetString("Status:");
            label291.Text = rm.GetString("Warn:");
            label292.Text = rm.GetString("Error:");
            label284.Text = rm.GetString("Temp(℃)");
            label294.Text = rm.GetString("Pout Apparent(VA):");
            label301.Text = rm.GetString("Pout Active(W):");
            label297.Text = rm.GetString("E Today:");
            label298.Text = rm.GetString("E Total:");
            label285.Text = rm.GetString("Time Total:");
            label282.Text = rm.GetString("IPM Temp(℃)");

            label320.Text = rm.GetString("Volt(V)");
            label319.Text = rm.GetString("Curr(A)");
            label277.Text = rm.GetString("Volt(V)");
            label278.Text = rm.GetString("Curr(A)");
            label268.Text = rm.GetString("Power(VA)");
            label269.Text = rm.GetString("Freq(Hz)");
            label263.Text = rm.GetString("Power(W)");

            label243.Text = rm.GetString("Volt(V)");
            label226.Text = rm.GetString("Curr(A)");
            label205.Text = rm.GetString("Power(W)");
            label204.Text = rm.GetString("Power(W)");
            // Resource lookups match the key text exactly, and are case-sensitive unless
            // rm.IgnoreCase is set, so these run-together keys must be spelled the same way in the
            // resources.
            label672.Text = rm.GetString("Underfrequencystartpoint");
            label673.Text = rm.GetString("Underfrequencyendpoint");
            label160.Text = rm.GetString("Underfrequencystoppoint");

            label727.Text = rm.GetString("Underfrequencywaitdelay");
            label728.Text = rm.GetString("Underfrequencydelaytime");

            label674.Text = rm.GetString("Overfrequencystartpoint");
            label675.Text = rm.GetString("Overfrequencyendpoint");
            label729.Text = rm.GetString("Overfrequencystoppoint");

            label736.Text = rm.GetString("Overfrequencywaitdelay");
            label737.Text = rm.GetString("Overfrequencydelaytime");

            label676.Text = rm.GetString("Undervoltstartpoint");
            label677.Text = rm.GetString("Undervoltendpoint");
            label678.Text = rm.GetString("Overvoltstartpoint");
            label679.Text = rm.GetString("Overvoltendpoint");
            label705.Text = rm.GetString("Volt/Freq settings");

            label708.Text = rm.GetString("Safety RT settings");
            label709.Text = rm.GetString("Special settings");
            // Captions follow the keys, not the control names: radioButtonBStrength shows the "FFT
            // Real-time value A" text and radioButtonAFFT shows the "Intensity B" text.
            radioButtonAStrength.Text = rm.GetString("Intensity A");
            radioButtonBStrength.Text = rm.GetString("FFT Real-time value A");
            radioButtonAFFT.Text = rm.GetString("Intensity B");
            radioButton4.Text = rm.GetString("FFT Real-time value B");
            label862.Text = rm.GetString("Last update time:");
            label867.Text = rm.GetString("Intensity");
            label868.Text = rm.GetString("FFT Real-time value");
            BtnGetFFT.Text = rm.GetString("Read");
            tsm_SysSetting.Text = PubLangSer.Lang(Langs.Setting);
            Btn_SetConfig.Text = PubLangSer.Lang(Langs.Burn);
            lb_statusHead.Text = PubLangSer.Lang(Langs.Status);
            // Fifteen labels share one key and are numbered by their array position. Index i shows
            // the "FlyCapVolt" text followed by i + 1, so label524 gets 1, label531 gets 8,
            // label544 gets 9 and label550 gets 15. Inserting or reordering entries renumbers
            // every label after that point.
            System.Windows.Forms.Label[] FlyCapVoltLabels = { label524, label525, label526, label527, label528, label529, label530, label531, label544, label545, label546, label547, label548, label549, label550 };
            for (int i = 0; i < FlyCapVoltLabels.Length; i++)
            {
                // Concatenating a string with an int appends the number with no separator. If the
                // key is missing, GetString returns null, which concatenates as empty, so the
                // label shows only the digit.
                FlyCapVoltLabels[i].Text = rm.GetString("FlyCapVolt") + (i + 1);
            }

            label600.Text = PubLangSer.Lang(Langs.ChargePower) + "(W):";
            label606.Text = PubLangSer.Lang(Langs.CurLevel) + ":";
            label601.Text = PubLangSer.Lang(Langs.ChargeCurr) + ":";
        }

        /// <summary>
        /// Reads the clicked item from sender rather than a fixed field, so one handler can serve
        /// every menu item that carries a device key in its Tag.
        /// </summary>
        private void tLXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clicks before isInitial becomes true are ignored entirely: no field below changes
            // and no device switch happens.
            if (isInitial)
            {
                // The as cast yields null for a sender that is not a ToolStripMenuItem, and
                // reading Tag on the next lines would then throw NullReferenceException. A null
                // Tag fails the same way at ToString.
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                // Kept in a field so the clicked item stays reachable after the handler returns.
                toolStripMenuItem_Current = menuItem;
                object commandParameter = menuItem.Tag;
                // The Tag is shown here via ToString but passed to SwitchDevice with a direct
                // cast, so it must be a string. A Tag of any other type displays fine here and
                // then throws InvalidCastException on the next line.
                DeviceStripMenuItem.Text = commandParameter.ToString();
                SwitchDevice((string)commandParameter);
                // groupBox36 is hidden on every switch regardless of which device was picked;
                // nothing in this handler shows it again.
                groupBox36.Visible = false;
                // Set after SwitchDevice has returned, so while SwitchDevice runs this field still
                // holds the previous item's Text. The item's Text is recorded, not its Tag, so the
                // field holds the displayed caption.
                CurrentSelectedSecondDeviceName = menuItem.Text;
                EnumControls(this);
                // These three back colors are assigned last, after SwitchDevice and EnumControls,
                // so the panels end up transparent whatever those calls set on them.
                panelSwitchINV.BackColor = System.Drawing.Color.Transparent;
                panel_SetAddr.BackColor = System.Drawing.Color.Transparent;
                tableLayoutPanel_interval.BackColor = System.Drawing.Color.Transparent;
            }
        }

        /// <summary>
        /// Requests cancellation of the work tied to ctsReadDeviceInformation and returns at once.
        /// It does not wait for that work to end; the work stops only where it checks the token.
        /// </summary>
        public void stop()
        {
            // The null-conditional makes this a no-op when no token source has been assigned.
            // Cancel on a source that is already cancelled changes nothing further, but on a
            // disposed source it throws ObjectDisposedException.
            ctsReadDeviceInformation?.Cancel();
        }
    }
}
