namespace ShineBus
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend4 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea5 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend5 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.components = new System.ComponentModel.Container();
            this.BtnConfigSet = new System.Windows.Forms.Button();
            this.BtnEventlog = new System.Windows.Forms.Button();
            this.BtnGetFFT = new System.Windows.Forms.Button();
            this.BtnParaInfo = new System.Windows.Forms.Button();
            this.BtnReadDeviceInfo = new System.Windows.Forms.Button();
            this.Btn_DeviceInfo = new System.Windows.Forms.Button();
            this.Btn_HistoryBattery = new System.Windows.Forms.Button();
            this.Btn_SetConfig = new System.Windows.Forms.Button();
            this.BtnsetCorrection = new System.Windows.Forms.Button();
            this.DeviceStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Label_outPutDeviceFrm = new System.Windows.Forms.Label();
            this.Pl_safety = new System.Windows.Forms.Panel();
            this.SPHACInfo = new System.Windows.Forms.Label();
            this.Spc_safetyPara = new System.Windows.Forms.SplitContainer();
            this.btn_SPHdebug = new System.Windows.Forms.Button();
            this.btn_read = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.button13 = new System.Windows.Forms.Button();
            this.button16 = new System.Windows.Forms.Button();
            this.button19 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button20 = new System.Windows.Forms.Button();
            this.button34 = new System.Windows.Forms.Button();
            this.button36 = new System.Windows.Forms.Button();
            this.button37 = new System.Windows.Forms.Button();
            this.button38 = new System.Windows.Forms.Button();
            this.button39 = new System.Windows.Forms.Button();
            this.button40 = new System.Windows.Forms.Button();
            this.button41 = new System.Windows.Forms.Button();
            this.button43 = new System.Windows.Forms.Button();
            this.button44 = new System.Windows.Forms.Button();
            this.button45 = new System.Windows.Forms.Button();
            this.button46 = new System.Windows.Forms.Button();
            this.button47 = new System.Windows.Forms.Button();
            this.button48 = new System.Windows.Forms.Button();
            this.button49 = new System.Windows.Forms.Button();
            this.button50 = new System.Windows.Forms.Button();
            this.button51 = new System.Windows.Forms.Button();
            this.button52 = new System.Windows.Forms.Button();
            this.button54 = new System.Windows.Forms.Button();
            this.button55 = new System.Windows.Forms.Button();
            this.button56 = new System.Windows.Forms.Button();
            this.button57 = new System.Windows.Forms.Button();
            this.button59 = new System.Windows.Forms.Button();
            this.btn_ExportEnergy = new System.Windows.Forms.Button();
            this.button60 = new System.Windows.Forms.Button();
            this.button61 = new System.Windows.Forms.Button();
            this.button62 = new System.Windows.Forms.Button();
            this.button65 = new System.Windows.Forms.Button();
            this.button66 = new System.Windows.Forms.Button();
            this.button67 = new System.Windows.Forms.Button();
            this.button68 = new System.Windows.Forms.Button();
            this.button69 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button70 = new System.Windows.Forms.Button();
            this.button74 = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.buttonModbusTest = new System.Windows.Forms.Button();
            this.buttonProductSetting = new System.Windows.Forms.Button();
            this.buttonRecord = new System.Windows.Forms.Button();
            this.button_AFCI = new System.Windows.Forms.Button();
            this.button_AutoTestLog = new System.Windows.Forms.Button();
            this.button_HistoryData = new System.Windows.Forms.Button();
            this.button_NotSetBaud = new System.Windows.Forms.Button();
            this.button_ParameterOrder = new System.Windows.Forms.Button();
            this.button_UpdateWithClearSysInfo = new System.Windows.Forms.Button();
            this.button_smartTest = new System.Windows.Forms.Button();
            this.button_timeSetting = new System.Windows.Forms.Button();
            this.buttonautoTest = new System.Windows.Forms.Button();
            this.buttonhh = new System.Windows.Forms.Button();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chart2 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chart3 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chart4 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chart5 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox100 = new System.Windows.Forms.CheckBox();
            this.checkBox101 = new System.Windows.Forms.CheckBox();
            this.checkBox102 = new System.Windows.Forms.CheckBox();
            this.checkBox103 = new System.Windows.Forms.CheckBox();
            this.checkBox104 = new System.Windows.Forms.CheckBox();
            this.checkBox105 = new System.Windows.Forms.CheckBox();
            this.checkBox106 = new System.Windows.Forms.CheckBox();
            this.checkBox107 = new System.Windows.Forms.CheckBox();
            this.checkBox108 = new System.Windows.Forms.CheckBox();
            this.checkBox109 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox110 = new System.Windows.Forms.CheckBox();
            this.checkBox111 = new System.Windows.Forms.CheckBox();
            this.checkBox112 = new System.Windows.Forms.CheckBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.checkBox15 = new System.Windows.Forms.CheckBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.checkBox17 = new System.Windows.Forms.CheckBox();
            this.checkBox18 = new System.Windows.Forms.CheckBox();
            this.checkBox19 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox20 = new System.Windows.Forms.CheckBox();
            this.checkBox21 = new System.Windows.Forms.CheckBox();
            this.checkBox22 = new System.Windows.Forms.CheckBox();
            this.checkBox23 = new System.Windows.Forms.CheckBox();
            this.checkBox24 = new System.Windows.Forms.CheckBox();
            this.checkBox25 = new System.Windows.Forms.CheckBox();
            this.checkBox26 = new System.Windows.Forms.CheckBox();
            this.checkBox27 = new System.Windows.Forms.CheckBox();
            this.checkBox28 = new System.Windows.Forms.CheckBox();
            this.checkBox29 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox30 = new System.Windows.Forms.CheckBox();
            this.checkBox31 = new System.Windows.Forms.CheckBox();
            this.checkBox32 = new System.Windows.Forms.CheckBox();
            this.checkBox33 = new System.Windows.Forms.CheckBox();
            this.checkBox34 = new System.Windows.Forms.CheckBox();
            this.checkBox35 = new System.Windows.Forms.CheckBox();
            this.checkBox36 = new System.Windows.Forms.CheckBox();
            this.checkBox37 = new System.Windows.Forms.CheckBox();
            this.checkBox38 = new System.Windows.Forms.CheckBox();
            this.checkBox39 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox40 = new System.Windows.Forms.CheckBox();
            this.checkBox41 = new System.Windows.Forms.CheckBox();
            this.checkBox42 = new System.Windows.Forms.CheckBox();
            this.checkBox43 = new System.Windows.Forms.CheckBox();
            this.checkBox44 = new System.Windows.Forms.CheckBox();
            this.checkBox45 = new System.Windows.Forms.CheckBox();
            this.checkBox46 = new System.Windows.Forms.CheckBox();
            this.checkBox47 = new System.Windows.Forms.CheckBox();
            this.checkBox48 = new System.Windows.Forms.CheckBox();
            this.checkBox49 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox50 = new System.Windows.Forms.CheckBox();
            this.checkBox51 = new System.Windows.Forms.CheckBox();
            this.checkBox52 = new System.Windows.Forms.CheckBox();
            this.checkBox53 = new System.Windows.Forms.CheckBox();
            this.checkBox54 = new System.Windows.Forms.CheckBox();
            this.checkBox55 = new System.Windows.Forms.CheckBox();
            this.checkBox56 = new System.Windows.Forms.CheckBox();
            this.checkBox57 = new System.Windows.Forms.CheckBox();
            this.checkBox58 = new System.Windows.Forms.CheckBox();
            this.checkBox59 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox60 = new System.Windows.Forms.CheckBox();
            this.checkBox61 = new System.Windows.Forms.CheckBox();
            this.checkBox62 = new System.Windows.Forms.CheckBox();
            this.checkBox63 = new System.Windows.Forms.CheckBox();
            this.checkBox64 = new System.Windows.Forms.CheckBox();
            this.checkBox65 = new System.Windows.Forms.CheckBox();
            this.checkBox66 = new System.Windows.Forms.CheckBox();
            this.checkBox67 = new System.Windows.Forms.CheckBox();
            this.checkBox68 = new System.Windows.Forms.CheckBox();
            this.checkBox69 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox70 = new System.Windows.Forms.CheckBox();
            this.checkBox71 = new System.Windows.Forms.CheckBox();
            this.checkBox72 = new System.Windows.Forms.CheckBox();
            this.checkBox73 = new System.Windows.Forms.CheckBox();
            this.checkBox74 = new System.Windows.Forms.CheckBox();
            this.checkBox75 = new System.Windows.Forms.CheckBox();
            this.checkBox76 = new System.Windows.Forms.CheckBox();
            this.checkBox77 = new System.Windows.Forms.CheckBox();
            this.checkBox78 = new System.Windows.Forms.CheckBox();
            this.checkBox79 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox80 = new System.Windows.Forms.CheckBox();
            this.checkBox81 = new System.Windows.Forms.CheckBox();
            this.checkBox82 = new System.Windows.Forms.CheckBox();
            this.checkBox83 = new System.Windows.Forms.CheckBox();
            this.checkBox84 = new System.Windows.Forms.CheckBox();
            this.checkBox85 = new System.Windows.Forms.CheckBox();
            this.checkBox86 = new System.Windows.Forms.CheckBox();
            this.checkBox87 = new System.Windows.Forms.CheckBox();
            this.checkBox88 = new System.Windows.Forms.CheckBox();
            this.checkBox89 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox90 = new System.Windows.Forms.CheckBox();
            this.checkBox91 = new System.Windows.Forms.CheckBox();
            this.checkBox92 = new System.Windows.Forms.CheckBox();
            this.checkBox93 = new System.Windows.Forms.CheckBox();
            this.checkBox94 = new System.Windows.Forms.CheckBox();
            this.checkBox95 = new System.Windows.Forms.CheckBox();
            this.checkBox96 = new System.Windows.Forms.CheckBox();
            this.checkBox97 = new System.Windows.Forms.CheckBox();
            this.checkBox98 = new System.Windows.Forms.CheckBox();
            this.checkBox99 = new System.Windows.Forms.CheckBox();
            this.checkBox_ClearSysInfo = new System.Windows.Forms.CheckBox();
            this.checkBox_UpdateDiff = new System.Windows.Forms.CheckBox();
            this.checkBox_VisibleDiffcode = new System.Windows.Forms.CheckBox();
            this.checkBox_updatetips = new System.Windows.Forms.CheckBox();
            this.comboBox10 = new System.Windows.Forms.ComboBox();
            this.comboBox11 = new System.Windows.Forms.ComboBox();
            this.comboBox12 = new System.Windows.Forms.ComboBox();
            this.comboBox13 = new System.Windows.Forms.ComboBox();
            this.comboBox14 = new System.Windows.Forms.ComboBox();
            this.comboBox15 = new System.Windows.Forms.ComboBox();
            this.comboBox16 = new System.Windows.Forms.ComboBox();
            this.comboBox17 = new System.Windows.Forms.ComboBox();
            this.comboBox18 = new System.Windows.Forms.ComboBox();
            this.comboBox19 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.comboBox20 = new System.Windows.Forms.ComboBox();
            this.comboBox21 = new System.Windows.Forms.ComboBox();
            this.comboBox22 = new System.Windows.Forms.ComboBox();
            this.comboBox23 = new System.Windows.Forms.ComboBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.comboBox9 = new System.Windows.Forms.ComboBox();
            this.combobox_slave = new System.Windows.Forms.ComboBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker3 = new System.Windows.Forms.DateTimePicker();
            this.emsUi1 = new ShineBus.UI.EmsUi();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.groupBox27 = new System.Windows.Forms.GroupBox();
            this.groupBox28 = new System.Windows.Forms.GroupBox();
            this.groupBox29 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox30 = new System.Windows.Forms.GroupBox();
            this.groupBox31 = new System.Windows.Forms.GroupBox();
            this.groupBox33 = new System.Windows.Forms.GroupBox();
            this.groupBox34 = new System.Windows.Forms.GroupBox();
            this.groupBox35 = new System.Windows.Forms.GroupBox();
            this.groupBox36 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label100 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.label102 = new System.Windows.Forms.Label();
            this.label103 = new System.Windows.Forms.Label();
            this.label104 = new System.Windows.Forms.Label();
            this.label105 = new System.Windows.Forms.Label();
            this.label106 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label110 = new System.Windows.Forms.Label();
            this.label114 = new System.Windows.Forms.Label();
            this.label115 = new System.Windows.Forms.Label();
            this.label116 = new System.Windows.Forms.Label();
            this.label117 = new System.Windows.Forms.Label();
            this.label118 = new System.Windows.Forms.Label();
            this.label119 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label120 = new System.Windows.Forms.Label();
            this.label121 = new System.Windows.Forms.Label();
            this.label122 = new System.Windows.Forms.Label();
            this.label123 = new System.Windows.Forms.Label();
            this.label124 = new System.Windows.Forms.Label();
            this.label125 = new System.Windows.Forms.Label();
            this.label126 = new System.Windows.Forms.Label();
            this.label127 = new System.Windows.Forms.Label();
            this.label128 = new System.Windows.Forms.Label();
            this.label129 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label130 = new System.Windows.Forms.Label();
            this.label131 = new System.Windows.Forms.Label();
            this.label132 = new System.Windows.Forms.Label();
            this.label133 = new System.Windows.Forms.Label();
            this.label134 = new System.Windows.Forms.Label();
            this.label136 = new System.Windows.Forms.Label();
            this.label137 = new System.Windows.Forms.Label();
            this.label138 = new System.Windows.Forms.Label();
            this.label139 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label140 = new System.Windows.Forms.Label();
            this.label141 = new System.Windows.Forms.Label();
            this.label142 = new System.Windows.Forms.Label();
            this.label143 = new System.Windows.Forms.Label();
            this.label144 = new System.Windows.Forms.Label();
            this.label145 = new System.Windows.Forms.Label();
            this.label146 = new System.Windows.Forms.Label();
            this.label147 = new System.Windows.Forms.Label();
            this.label148 = new System.Windows.Forms.Label();
            this.label149 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label150 = new System.Windows.Forms.Label();
            this.label151 = new System.Windows.Forms.Label();
            this.label153 = new System.Windows.Forms.Label();
            this.label154 = new System.Windows.Forms.Label();
            this.label155 = new System.Windows.Forms.Label();
            this.label156 = new System.Windows.Forms.Label();
            this.label157 = new System.Windows.Forms.Label();
            this.label158 = new System.Windows.Forms.Label();
            this.label159 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label160 = new System.Windows.Forms.Label();
            this.label161 = new System.Windows.Forms.Label();
            this.label162 = new System.Windows.Forms.Label();
            this.label163 = new System.Windows.Forms.Label();
            this.label164 = new System.Windows.Forms.Label();
            this.label165 = new System.Windows.Forms.Label();
            this.label166 = new System.Windows.Forms.Label();
            this.label167 = new System.Windows.Forms.Label();
            this.label168 = new System.Windows.Forms.Label();
            this.label169 = new System.Windows.Forms.Label();
            this.label1693 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label170 = new System.Windows.Forms.Label();
            this.label171 = new System.Windows.Forms.Label();
            this.label172 = new System.Windows.Forms.Label();
            this.label173 = new System.Windows.Forms.Label();
            this.label174 = new System.Windows.Forms.Label();
            this.label175 = new System.Windows.Forms.Label();
            this.label176 = new System.Windows.Forms.Label();
            this.label177 = new System.Windows.Forms.Label();
            this.label178 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label180 = new System.Windows.Forms.Label();
            this.label181 = new System.Windows.Forms.Label();
            this.label182 = new System.Windows.Forms.Label();
            this.label183 = new System.Windows.Forms.Label();
            this.label184 = new System.Windows.Forms.Label();
            this.label185 = new System.Windows.Forms.Label();
            this.label186 = new System.Windows.Forms.Label();
            this.label187 = new System.Windows.Forms.Label();
            this.label188 = new System.Windows.Forms.Label();
            this.label189 = new System.Windows.Forms.Label();
            this.label190 = new System.Windows.Forms.Label();
            this.label191 = new System.Windows.Forms.Label();
            this.label193 = new System.Windows.Forms.Label();
            this.label194 = new System.Windows.Forms.Label();
            this.label195 = new System.Windows.Forms.Label();
            this.label196 = new System.Windows.Forms.Label();
            this.label197 = new System.Windows.Forms.Label();
            this.label198 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label2006 = new System.Windows.Forms.Label();
            this.label202 = new System.Windows.Forms.Label();
            this.label204 = new System.Windows.Forms.Label();
            this.label205 = new System.Windows.Forms.Label();
            this.label206 = new System.Windows.Forms.Label();
            this.label207 = new System.Windows.Forms.Label();
            this.label208 = new System.Windows.Forms.Label();
            this.label209 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label210 = new System.Windows.Forms.Label();
            this.label211 = new System.Windows.Forms.Label();
            this.label212 = new System.Windows.Forms.Label();
            this.label213 = new System.Windows.Forms.Label();
            this.label214 = new System.Windows.Forms.Label();
            this.label215 = new System.Windows.Forms.Label();
            this.label216 = new System.Windows.Forms.Label();
            this.label217 = new System.Windows.Forms.Label();
            this.label218 = new System.Windows.Forms.Label();
            this.label219 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label220 = new System.Windows.Forms.Label();
            this.label221 = new System.Windows.Forms.Label();
            this.label222 = new System.Windows.Forms.Label();
            this.label223 = new System.Windows.Forms.Label();
            this.label224 = new System.Windows.Forms.Label();
            this.label225 = new System.Windows.Forms.Label();
            this.label226 = new System.Windows.Forms.Label();
            this.label228 = new System.Windows.Forms.Label();
            this.label229 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label230 = new System.Windows.Forms.Label();
            this.label231 = new System.Windows.Forms.Label();
            this.label232 = new System.Windows.Forms.Label();
            this.label233 = new System.Windows.Forms.Label();
            this.label234 = new System.Windows.Forms.Label();
            this.label235 = new System.Windows.Forms.Label();
            this.label236 = new System.Windows.Forms.Label();
            this.label237 = new System.Windows.Forms.Label();
            this.label238 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label241 = new System.Windows.Forms.Label();
            this.label243 = new System.Windows.Forms.Label();
            this.label246 = new System.Windows.Forms.Label();
            this.label247 = new System.Windows.Forms.Label();
            this.label248 = new System.Windows.Forms.Label();
            this.label249 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label250 = new System.Windows.Forms.Label();
            this.label251 = new System.Windows.Forms.Label();
            this.label252 = new System.Windows.Forms.Label();
            this.label253 = new System.Windows.Forms.Label();
            this.label254 = new System.Windows.Forms.Label();
            this.label255 = new System.Windows.Forms.Label();
            this.label256 = new System.Windows.Forms.Label();
            this.label257 = new System.Windows.Forms.Label();
            this.label258 = new System.Windows.Forms.Label();
            this.label259 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label260 = new System.Windows.Forms.Label();
            this.label261 = new System.Windows.Forms.Label();
            this.label262 = new System.Windows.Forms.Label();
            this.label263 = new System.Windows.Forms.Label();
            this.label264 = new System.Windows.Forms.Label();
            this.label265 = new System.Windows.Forms.Label();
            this.label266 = new System.Windows.Forms.Label();
            this.label267 = new System.Windows.Forms.Label();
            this.label268 = new System.Windows.Forms.Label();
            this.label269 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label270 = new System.Windows.Forms.Label();
            this.label271 = new System.Windows.Forms.Label();
            this.label272 = new System.Windows.Forms.Label();
            this.label273 = new System.Windows.Forms.Label();
            this.label277 = new System.Windows.Forms.Label();
            this.label278 = new System.Windows.Forms.Label();
            this.label279 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label280 = new System.Windows.Forms.Label();
            this.label281 = new System.Windows.Forms.Label();
            this.label282 = new System.Windows.Forms.Label();
            this.label283 = new System.Windows.Forms.Label();
            this.label284 = new System.Windows.Forms.Label();
            this.label285 = new System.Windows.Forms.Label();
            this.label286 = new System.Windows.Forms.Label();
            this.label287 = new System.Windows.Forms.Label();
            this.label288 = new System.Windows.Forms.Label();
            this.label289 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label290 = new System.Windows.Forms.Label();
            this.label291 = new System.Windows.Forms.Label();
            this.label292 = new System.Windows.Forms.Label();
            this.label294 = new System.Windows.Forms.Label();
            this.label295 = new System.Windows.Forms.Label();
            this.label296 = new System.Windows.Forms.Label();
            this.label297 = new System.Windows.Forms.Label();
            this.label298 = new System.Windows.Forms.Label();
            this.label299 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label300 = new System.Windows.Forms.Label();
            this.label301 = new System.Windows.Forms.Label();
            this.label302 = new System.Windows.Forms.Label();
            this.label303 = new System.Windows.Forms.Label();
            this.label304 = new System.Windows.Forms.Label();
            this.label305 = new System.Windows.Forms.Label();
            this.label306 = new System.Windows.Forms.Label();
            this.label307 = new System.Windows.Forms.Label();
            this.label308 = new System.Windows.Forms.Label();
            this.label309 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label310 = new System.Windows.Forms.Label();
            this.label311 = new System.Windows.Forms.Label();
            this.label312 = new System.Windows.Forms.Label();
            this.label313 = new System.Windows.Forms.Label();
            this.label314 = new System.Windows.Forms.Label();
            this.label315 = new System.Windows.Forms.Label();
            this.label316 = new System.Windows.Forms.Label();
            this.label317 = new System.Windows.Forms.Label();
            this.label318 = new System.Windows.Forms.Label();
            this.label319 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label320 = new System.Windows.Forms.Label();
            this.label329 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label330 = new System.Windows.Forms.Label();
            this.label331 = new System.Windows.Forms.Label();
            this.label332 = new System.Windows.Forms.Label();
            this.label333 = new System.Windows.Forms.Label();
            this.label334 = new System.Windows.Forms.Label();
            this.label335 = new System.Windows.Forms.Label();
            this.label336 = new System.Windows.Forms.Label();
            this.label337 = new System.Windows.Forms.Label();
            this.label338 = new System.Windows.Forms.Label();
            this.label339 = new System.Windows.Forms.Label();
            this.label340 = new System.Windows.Forms.Label();
            this.label341 = new System.Windows.Forms.Label();
            this.label342 = new System.Windows.Forms.Label();
            this.label343 = new System.Windows.Forms.Label();
            this.label344 = new System.Windows.Forms.Label();
            this.label345 = new System.Windows.Forms.Label();
            this.label346 = new System.Windows.Forms.Label();
            this.label347 = new System.Windows.Forms.Label();
            this.label348 = new System.Windows.Forms.Label();
            this.label349 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label350 = new System.Windows.Forms.Label();
            this.label351 = new System.Windows.Forms.Label();
            this.label352 = new System.Windows.Forms.Label();
            this.label354 = new System.Windows.Forms.Label();
            this.label355 = new System.Windows.Forms.Label();
            this.label356 = new System.Windows.Forms.Label();
            this.label357 = new System.Windows.Forms.Label();
            this.label358 = new System.Windows.Forms.Label();
            this.label359 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label360 = new System.Windows.Forms.Label();
            this.label361 = new System.Windows.Forms.Label();
            this.label362 = new System.Windows.Forms.Label();
            this.label363 = new System.Windows.Forms.Label();
            this.label364 = new System.Windows.Forms.Label();
            this.label365 = new System.Windows.Forms.Label();
            this.label366 = new System.Windows.Forms.Label();
            this.label367 = new System.Windows.Forms.Label();
            this.label368 = new System.Windows.Forms.Label();
            this.label369 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label370 = new System.Windows.Forms.Label();
            this.label371 = new System.Windows.Forms.Label();
            this.label372 = new System.Windows.Forms.Label();
            this.label373 = new System.Windows.Forms.Label();
            this.label374 = new System.Windows.Forms.Label();
            this.label375 = new System.Windows.Forms.Label();
            this.label376 = new System.Windows.Forms.Label();
            this.label377 = new System.Windows.Forms.Label();
            this.label378 = new System.Windows.Forms.Label();
            this.label379 = new System.Windows.Forms.Label();
            this.label380 = new System.Windows.Forms.Label();
            this.label381 = new System.Windows.Forms.Label();
            this.label382 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label401 = new System.Windows.Forms.Label();
            this.label402 = new System.Windows.Forms.Label();
            this.label403 = new System.Windows.Forms.Label();
            this.label404 = new System.Windows.Forms.Label();
            this.label405 = new System.Windows.Forms.Label();
            this.label406 = new System.Windows.Forms.Label();
            this.label407 = new System.Windows.Forms.Label();
            this.label408 = new System.Windows.Forms.Label();
            this.label409 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label410 = new System.Windows.Forms.Label();
            this.label411 = new System.Windows.Forms.Label();
            this.label413 = new System.Windows.Forms.Label();
            this.label414 = new System.Windows.Forms.Label();
            this.label415 = new System.Windows.Forms.Label();
            this.label416 = new System.Windows.Forms.Label();
            this.label417 = new System.Windows.Forms.Label();
            this.label418 = new System.Windows.Forms.Label();
            this.label419 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label420 = new System.Windows.Forms.Label();
            this.label421 = new System.Windows.Forms.Label();
            this.label422 = new System.Windows.Forms.Label();
            this.label423 = new System.Windows.Forms.Label();
            this.label424 = new System.Windows.Forms.Label();
            this.label425 = new System.Windows.Forms.Label();
            this.label426 = new System.Windows.Forms.Label();
            this.label427 = new System.Windows.Forms.Label();
            this.label428 = new System.Windows.Forms.Label();
            this.label429 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label430 = new System.Windows.Forms.Label();
            this.label431 = new System.Windows.Forms.Label();
            this.label432 = new System.Windows.Forms.Label();
            this.label433 = new System.Windows.Forms.Label();
            this.label434 = new System.Windows.Forms.Label();
            this.label435 = new System.Windows.Forms.Label();
            this.label436 = new System.Windows.Forms.Label();
            this.label437 = new System.Windows.Forms.Label();
            this.label438 = new System.Windows.Forms.Label();
            this.label439 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label440 = new System.Windows.Forms.Label();
            this.label441 = new System.Windows.Forms.Label();
            this.label442 = new System.Windows.Forms.Label();
            this.label443 = new System.Windows.Forms.Label();
            this.label444 = new System.Windows.Forms.Label();
            this.label445 = new System.Windows.Forms.Label();
            this.label446 = new System.Windows.Forms.Label();
            this.label447 = new System.Windows.Forms.Label();
            this.label448 = new System.Windows.Forms.Label();
            this.label449 = new System.Windows.Forms.Label();
            this.label450 = new System.Windows.Forms.Label();
            this.label451 = new System.Windows.Forms.Label();
            this.label452 = new System.Windows.Forms.Label();
            this.label453 = new System.Windows.Forms.Label();
            this.label454 = new System.Windows.Forms.Label();
            this.label455 = new System.Windows.Forms.Label();
            this.label456 = new System.Windows.Forms.Label();
            this.label457 = new System.Windows.Forms.Label();
            this.label458 = new System.Windows.Forms.Label();
            this.label459 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label461 = new System.Windows.Forms.Label();
            this.label462 = new System.Windows.Forms.Label();
            this.label463 = new System.Windows.Forms.Label();
            this.label464 = new System.Windows.Forms.Label();
            this.label465 = new System.Windows.Forms.Label();
            this.label466 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.label475 = new System.Windows.Forms.Label();
            this.label476 = new System.Windows.Forms.Label();
            this.label477 = new System.Windows.Forms.Label();
            this.label478 = new System.Windows.Forms.Label();
            this.label479 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label480 = new System.Windows.Forms.Label();
            this.label481 = new System.Windows.Forms.Label();
            this.label482 = new System.Windows.Forms.Label();
            this.label483 = new System.Windows.Forms.Label();
            this.label485 = new System.Windows.Forms.Label();
            this.label488 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.label492 = new System.Windows.Forms.Label();
            this.label493 = new System.Windows.Forms.Label();
            this.label494 = new System.Windows.Forms.Label();
            this.label495 = new System.Windows.Forms.Label();
            this.label496 = new System.Windows.Forms.Label();
            this.label497 = new System.Windows.Forms.Label();
            this.label498 = new System.Windows.Forms.Label();
            this.label499 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label500 = new System.Windows.Forms.Label();
            this.label501 = new System.Windows.Forms.Label();
            this.label502 = new System.Windows.Forms.Label();
            this.label503 = new System.Windows.Forms.Label();
            this.label504 = new System.Windows.Forms.Label();
            this.label505 = new System.Windows.Forms.Label();
            this.label506 = new System.Windows.Forms.Label();
            this.label507 = new System.Windows.Forms.Label();
            this.label508 = new System.Windows.Forms.Label();
            this.label509 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label510 = new System.Windows.Forms.Label();
            this.label511 = new System.Windows.Forms.Label();
            this.label512 = new System.Windows.Forms.Label();
            this.label513 = new System.Windows.Forms.Label();
            this.label514 = new System.Windows.Forms.Label();
            this.label518 = new System.Windows.Forms.Label();
            this.label519 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label520 = new System.Windows.Forms.Label();
            this.label521 = new System.Windows.Forms.Label();
            this.label522 = new System.Windows.Forms.Label();
            this.label523 = new System.Windows.Forms.Label();
            this.label524 = new System.Windows.Forms.Label();
            this.label525 = new System.Windows.Forms.Label();
            this.label526 = new System.Windows.Forms.Label();
            this.label527 = new System.Windows.Forms.Label();
            this.label528 = new System.Windows.Forms.Label();
            this.label529 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label530 = new System.Windows.Forms.Label();
            this.label531 = new System.Windows.Forms.Label();
            this.label532 = new System.Windows.Forms.Label();
            this.label533 = new System.Windows.Forms.Label();
            this.label534 = new System.Windows.Forms.Label();
            this.label535 = new System.Windows.Forms.Label();
            this.label536 = new System.Windows.Forms.Label();
            this.label537 = new System.Windows.Forms.Label();
            this.label538 = new System.Windows.Forms.Label();
            this.label539 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label540 = new System.Windows.Forms.Label();
            this.label541 = new System.Windows.Forms.Label();
            this.label542 = new System.Windows.Forms.Label();
            this.label543 = new System.Windows.Forms.Label();
            this.label544 = new System.Windows.Forms.Label();
            this.label545 = new System.Windows.Forms.Label();
            this.label546 = new System.Windows.Forms.Label();
            this.label547 = new System.Windows.Forms.Label();
            this.label548 = new System.Windows.Forms.Label();
            this.label549 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label550 = new System.Windows.Forms.Label();
            this.label551 = new System.Windows.Forms.Label();
            this.label555 = new System.Windows.Forms.Label();
            this.label556 = new System.Windows.Forms.Label();
            this.label557 = new System.Windows.Forms.Label();
            this.label558 = new System.Windows.Forms.Label();
            this.label559 = new System.Windows.Forms.Label();
            this.label560 = new System.Windows.Forms.Label();
            this.label561 = new System.Windows.Forms.Label();
            this.label562 = new System.Windows.Forms.Label();
            this.label563 = new System.Windows.Forms.Label();
            this.label564 = new System.Windows.Forms.Label();
            this.label566 = new System.Windows.Forms.Label();
            this.label567 = new System.Windows.Forms.Label();
            this.label568 = new System.Windows.Forms.Label();
            this.label569 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.label570 = new System.Windows.Forms.Label();
            this.label571 = new System.Windows.Forms.Label();
            this.label572 = new System.Windows.Forms.Label();
            this.label573 = new System.Windows.Forms.Label();
            this.label574 = new System.Windows.Forms.Label();
            this.label575 = new System.Windows.Forms.Label();
            this.label576 = new System.Windows.Forms.Label();
            this.label577 = new System.Windows.Forms.Label();
            this.label578 = new System.Windows.Forms.Label();
            this.label579 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.label580 = new System.Windows.Forms.Label();
            this.label581 = new System.Windows.Forms.Label();
            this.label583 = new System.Windows.Forms.Label();
            this.label584 = new System.Windows.Forms.Label();
            this.label585 = new System.Windows.Forms.Label();
            this.label586 = new System.Windows.Forms.Label();
            this.label587 = new System.Windows.Forms.Label();
            this.label588 = new System.Windows.Forms.Label();
            this.label589 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.label590 = new System.Windows.Forms.Label();
            this.label591 = new System.Windows.Forms.Label();
            this.label592 = new System.Windows.Forms.Label();
            this.label593 = new System.Windows.Forms.Label();
            this.label594 = new System.Windows.Forms.Label();
            this.label595 = new System.Windows.Forms.Label();
            this.label596 = new System.Windows.Forms.Label();
            this.label597 = new System.Windows.Forms.Label();
            this.label598 = new System.Windows.Forms.Label();
            this.label599 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.label600 = new System.Windows.Forms.Label();
            this.label601 = new System.Windows.Forms.Label();
            this.label602 = new System.Windows.Forms.Label();
            this.label603 = new System.Windows.Forms.Label();
            this.label604 = new System.Windows.Forms.Label();
            this.label605 = new System.Windows.Forms.Label();
            this.label606 = new System.Windows.Forms.Label();
            this.label608 = new System.Windows.Forms.Label();
            this.label609 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.label610 = new System.Windows.Forms.Label();
            this.label611 = new System.Windows.Forms.Label();
            this.label612 = new System.Windows.Forms.Label();
            this.label613 = new System.Windows.Forms.Label();
            this.label614 = new System.Windows.Forms.Label();
            this.label615 = new System.Windows.Forms.Label();
            this.label616 = new System.Windows.Forms.Label();
            this.label617 = new System.Windows.Forms.Label();
            this.label618 = new System.Windows.Forms.Label();
            this.label619 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.label620 = new System.Windows.Forms.Label();
            this.label621 = new System.Windows.Forms.Label();
            this.label622 = new System.Windows.Forms.Label();
            this.label623 = new System.Windows.Forms.Label();
            this.label624 = new System.Windows.Forms.Label();
            this.label625 = new System.Windows.Forms.Label();
            this.label626 = new System.Windows.Forms.Label();
            this.label627 = new System.Windows.Forms.Label();
            this.label628 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label637 = new System.Windows.Forms.Label();
            this.label638 = new System.Windows.Forms.Label();
            this.label639 = new System.Windows.Forms.Label();
            this.label640 = new System.Windows.Forms.Label();
            this.label641 = new System.Windows.Forms.Label();
            this.label642 = new System.Windows.Forms.Label();
            this.label643 = new System.Windows.Forms.Label();
            this.label644 = new System.Windows.Forms.Label();
            this.label645 = new System.Windows.Forms.Label();
            this.label646 = new System.Windows.Forms.Label();
            this.label647 = new System.Windows.Forms.Label();
            this.label648 = new System.Windows.Forms.Label();
            this.label649 = new System.Windows.Forms.Label();
            this.label650 = new System.Windows.Forms.Label();
            this.label651 = new System.Windows.Forms.Label();
            this.label652 = new System.Windows.Forms.Label();
            this.label653 = new System.Windows.Forms.Label();
            this.label654 = new System.Windows.Forms.Label();
            this.label655 = new System.Windows.Forms.Label();
            this.label656 = new System.Windows.Forms.Label();
            this.label657 = new System.Windows.Forms.Label();
            this.label658 = new System.Windows.Forms.Label();
            this.label659 = new System.Windows.Forms.Label();
            this.label660 = new System.Windows.Forms.Label();
            this.label661 = new System.Windows.Forms.Label();
            this.label662 = new System.Windows.Forms.Label();
            this.label663 = new System.Windows.Forms.Label();
            this.label664 = new System.Windows.Forms.Label();
            this.label665 = new System.Windows.Forms.Label();
            this.label666 = new System.Windows.Forms.Label();
            this.label667 = new System.Windows.Forms.Label();
            this.label668 = new System.Windows.Forms.Label();
            this.label671 = new System.Windows.Forms.Label();
            this.label672 = new System.Windows.Forms.Label();
            this.label673 = new System.Windows.Forms.Label();
            this.label674 = new System.Windows.Forms.Label();
            this.label675 = new System.Windows.Forms.Label();
            this.label676 = new System.Windows.Forms.Label();
            this.label677 = new System.Windows.Forms.Label();
            this.label678 = new System.Windows.Forms.Label();
            this.label679 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label681 = new System.Windows.Forms.Label();
            this.label682 = new System.Windows.Forms.Label();
            this.label683 = new System.Windows.Forms.Label();
            this.label684 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label702 = new System.Windows.Forms.Label();
            this.label703 = new System.Windows.Forms.Label();
            this.label704 = new System.Windows.Forms.Label();
            this.label705 = new System.Windows.Forms.Label();
            this.label706 = new System.Windows.Forms.Label();
            this.label707 = new System.Windows.Forms.Label();
            this.label708 = new System.Windows.Forms.Label();
            this.label709 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label711 = new System.Windows.Forms.Label();
            this.label712 = new System.Windows.Forms.Label();
            this.label714 = new System.Windows.Forms.Label();
            this.label_EnergyDateT = new System.Windows.Forms.Label();
            this.label_EnergyTotalT = new System.Windows.Forms.Label();
            this.label715 = new System.Windows.Forms.Label();
            this.label718 = new System.Windows.Forms.Label();
            this.label719 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label720 = new System.Windows.Forms.Label();
            this.label721 = new System.Windows.Forms.Label();
            this.label722 = new System.Windows.Forms.Label();
            this.label723 = new System.Windows.Forms.Label();
            this.label726 = new System.Windows.Forms.Label();
            this.label727 = new System.Windows.Forms.Label();
            this.label728 = new System.Windows.Forms.Label();
            this.label729 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label730 = new System.Windows.Forms.Label();
            this.label731 = new System.Windows.Forms.Label();
            this.label732 = new System.Windows.Forms.Label();
            this.label733 = new System.Windows.Forms.Label();
            this.label734 = new System.Windows.Forms.Label();
            this.label735 = new System.Windows.Forms.Label();
            this.label736 = new System.Windows.Forms.Label();
            this.label737 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.label755 = new System.Windows.Forms.Label();
            this.label756 = new System.Windows.Forms.Label();
            this.label757 = new System.Windows.Forms.Label();
            this.label758 = new System.Windows.Forms.Label();
            this.label759 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label760 = new System.Windows.Forms.Label();
            this.label761 = new System.Windows.Forms.Label();
            this.label762 = new System.Windows.Forms.Label();
            this.label763 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.label786 = new System.Windows.Forms.Label();
            this.label787 = new System.Windows.Forms.Label();
            this.label788 = new System.Windows.Forms.Label();
            this.label789 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.label790 = new System.Windows.Forms.Label();
            this.label791 = new System.Windows.Forms.Label();
            this.label792 = new System.Windows.Forms.Label();
            this.label793 = new System.Windows.Forms.Label();
            this.label794 = new System.Windows.Forms.Label();
            this.label795 = new System.Windows.Forms.Label();
            this.label796 = new System.Windows.Forms.Label();
            this.label797 = new System.Windows.Forms.Label();
            this.label798 = new System.Windows.Forms.Label();
            this.label799 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label800 = new System.Windows.Forms.Label();
            this.label801 = new System.Windows.Forms.Label();
            this.label802 = new System.Windows.Forms.Label();
            this.label803 = new System.Windows.Forms.Label();
            this.label804 = new System.Windows.Forms.Label();
            this.label805 = new System.Windows.Forms.Label();
            this.label806 = new System.Windows.Forms.Label();
            this.label807 = new System.Windows.Forms.Label();
            this.label808 = new System.Windows.Forms.Label();
            this.label809 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.label810 = new System.Windows.Forms.Label();
            this.label811 = new System.Windows.Forms.Label();
            this.label812 = new System.Windows.Forms.Label();
            this.label813 = new System.Windows.Forms.Label();
            this.label814 = new System.Windows.Forms.Label();
            this.label815 = new System.Windows.Forms.Label();
            this.label816 = new System.Windows.Forms.Label();
            this.label817 = new System.Windows.Forms.Label();
            this.label818 = new System.Windows.Forms.Label();
            this.label819 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.label820 = new System.Windows.Forms.Label();
            this.label821 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label830 = new System.Windows.Forms.Label();
            this.label831 = new System.Windows.Forms.Label();
            this.label832 = new System.Windows.Forms.Label();
            this.label833 = new System.Windows.Forms.Label();
            this.label834 = new System.Windows.Forms.Label();
            this.label835 = new System.Windows.Forms.Label();
            this.label836 = new System.Windows.Forms.Label();
            this.label837 = new System.Windows.Forms.Label();
            this.label838 = new System.Windows.Forms.Label();
            this.label839 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label840 = new System.Windows.Forms.Label();
            this.label841 = new System.Windows.Forms.Label();
            this.label842 = new System.Windows.Forms.Label();
            this.label843 = new System.Windows.Forms.Label();
            this.label844 = new System.Windows.Forms.Label();
            this.label845 = new System.Windows.Forms.Label();
            this.label846 = new System.Windows.Forms.Label();
            this.label847 = new System.Windows.Forms.Label();
            this.label848 = new System.Windows.Forms.Label();
            this.label849 = new System.Windows.Forms.Label();
            this.label850 = new System.Windows.Forms.Label();
            this.label851 = new System.Windows.Forms.Label();
            this.label852 = new System.Windows.Forms.Label();
            this.label853 = new System.Windows.Forms.Label();
            this.label854 = new System.Windows.Forms.Label();
            this.label855 = new System.Windows.Forms.Label();
            this.label856 = new System.Windows.Forms.Label();
            this.label857 = new System.Windows.Forms.Label();
            this.label858 = new System.Windows.Forms.Label();
            this.label859 = new System.Windows.Forms.Label();
            this.label86 = new System.Windows.Forms.Label();
            this.label860 = new System.Windows.Forms.Label();
            this.label861 = new System.Windows.Forms.Label();
            this.label862 = new System.Windows.Forms.Label();
            this.label863 = new System.Windows.Forms.Label();
            this.label864 = new System.Windows.Forms.Label();
            this.label867 = new System.Windows.Forms.Label();
            this.label868 = new System.Windows.Forms.Label();
            this.label869 = new System.Windows.Forms.Label();
            this.label87 = new System.Windows.Forms.Label();
            this.label873 = new System.Windows.Forms.Label();
            this.label874 = new System.Windows.Forms.Label();
            this.label875 = new System.Windows.Forms.Label();
            this.label876 = new System.Windows.Forms.Label();
            this.label877 = new System.Windows.Forms.Label();
            this.label879 = new System.Windows.Forms.Label();
            this.label88 = new System.Windows.Forms.Label();
            this.label883 = new System.Windows.Forms.Label();
            this.label886 = new System.Windows.Forms.Label();
            this.label887 = new System.Windows.Forms.Label();
            this.label888 = new System.Windows.Forms.Label();
            this.label889 = new System.Windows.Forms.Label();
            this.label89 = new System.Windows.Forms.Label();
            this.label892 = new System.Windows.Forms.Label();
            this.label893 = new System.Windows.Forms.Label();
            this.label894 = new System.Windows.Forms.Label();
            this.label895 = new System.Windows.Forms.Label();
            this.label897 = new System.Windows.Forms.Label();
            this.label898 = new System.Windows.Forms.Label();
            this.label899 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label90 = new System.Windows.Forms.Label();
            this.label900 = new System.Windows.Forms.Label();
            this.label91 = new System.Windows.Forms.Label();
            this.label915 = new System.Windows.Forms.Label();
            this.label916 = new System.Windows.Forms.Label();
            this.label917 = new System.Windows.Forms.Label();
            this.label918 = new System.Windows.Forms.Label();
            this.label919 = new System.Windows.Forms.Label();
            this.label92 = new System.Windows.Forms.Label();
            this.label920 = new System.Windows.Forms.Label();
            this.label921 = new System.Windows.Forms.Label();
            this.label93 = new System.Windows.Forms.Label();
            this.label94 = new System.Windows.Forms.Label();
            this.label95 = new System.Windows.Forms.Label();
            this.label96 = new System.Windows.Forms.Label();
            this.label98 = new System.Windows.Forms.Label();
            this.labelBMSan1 = new System.Windows.Forms.Label();
            this.labelBMSat1 = new System.Windows.Forms.Label();
            this.labelBMSdccur1 = new System.Windows.Forms.Label();
            this.labelBMSdcsoc1 = new System.Windows.Forms.Label();
            this.labelBMSdcsoh1 = new System.Windows.Forms.Label();
            this.labelBMSdcvol1 = new System.Windows.Forms.Label();
            this.labelBMSpackCur1 = new System.Windows.Forms.Label();
            this.labelBMSpackDsoc1 = new System.Windows.Forms.Label();
            this.labelBMSpackSoc1 = new System.Windows.Forms.Label();
            this.labelBMSpackSoh1 = new System.Windows.Forms.Label();
            this.labelBMSpackVol1 = new System.Windows.Forms.Label();
            this.labelSTSCurr = new System.Windows.Forms.Label();
            this.labelTop = new System.Windows.Forms.Label();
            this.label_ACChargeEnable = new System.Windows.Forms.Label();
            this.label_AFCI = new System.Windows.Forms.Label();
            this.label_AtsVersionT = new System.Windows.Forms.Label();
            this.label_M3Debug = new System.Windows.Forms.Label();
            this.label_ReActPower = new System.Windows.Forms.Label();
            this.label_ReActPowerTitle = new System.Windows.Forms.Label();
            this.label_STSVolt = new System.Windows.Forms.Label();
            this.label_dspSoftDebugVersionTitle = new System.Windows.Forms.Label();
            this.label_dspSoftdebugVersion = new System.Windows.Forms.Label();
            this.labelright = new System.Windows.Forms.Label();
            this.lb_ATSVersion = new System.Windows.Forms.Label();
            this.lb_PF = new System.Windows.Forms.Label();
            this.lb_SPHDebugResult = new System.Windows.Forms.Label();
            this.lb_StatusInformatBlock = new System.Windows.Forms.ToolStripLabel();
            this.lb_hz = new System.Windows.Forms.Label();
            this.lb_load = new System.Windows.Forms.Label();
            this.lb_output = new System.Windows.Forms.Label();
            this.lb_rs = new System.Windows.Forms.Label();
            this.lb_rt = new System.Windows.Forms.Label();
            this.lb_rv = new System.Windows.Forms.Label();
            this.lb_statusHead = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label_ModbusFunction = new System.Windows.Forms.Label();
            this.label_ModbusAddress = new System.Windows.Forms.Label();
            this.label_ModbusLength = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.lb_SpaAcR = new System.Windows.Forms.Label();
            this.lb_SpaPload = new System.Windows.Forms.Label();
            this.lb_SpaPgrid = new System.Windows.Forms.Label();
            this.lb_SpaSoc = new System.Windows.Forms.Label();
            this.lb_SpaOffgridR = new System.Windows.Forms.Label();
            this.lb_SpaPv1 = new System.Windows.Forms.Label();
            this.lb_SpaPv2 = new System.Windows.Forms.Label();
            this.lb_SpaPvTotal = new System.Windows.Forms.Label();
            this.lb_MaxPv1 = new System.Windows.Forms.Label();
            this.lb_MaxPv2 = new System.Windows.Forms.Label();
            this.lb_MaxPv3 = new System.Windows.Forms.Label();
            this.lb_MaxPv4 = new System.Windows.Forms.Label();
            this.lb_MaxPv5 = new System.Windows.Forms.Label();
            this.lb_MaxPv6 = new System.Windows.Forms.Label();
            this.lb_MaxPv7 = new System.Windows.Forms.Label();
            this.lb_MaxPv8 = new System.Windows.Forms.Label();
            this.lb_MaxPv9 = new System.Windows.Forms.Label();
            this.lb_MaxPv10 = new System.Windows.Forms.Label();
            this.lb_MaxPv11 = new System.Windows.Forms.Label();
            this.lb_MaxPv12 = new System.Windows.Forms.Label();
            this.lb_MaxPv13 = new System.Windows.Forms.Label();
            this.lb_MaxPv14 = new System.Windows.Forms.Label();
            this.lb_MaxPv15 = new System.Windows.Forms.Label();
            this.lb_MaxPv16 = new System.Windows.Forms.Label();
            this.lb_MaxStrVolt1 = new System.Windows.Forms.Label();
            this.lb_MaxStrCurr1 = new System.Windows.Forms.Label();
            this.lb_MaxStrVolt2 = new System.Windows.Forms.Label();
            this.lb_MaxStrCurr2 = new System.Windows.Forms.Label();
            this.lb_TlxPv1 = new System.Windows.Forms.Label();
            this.lb_TlxPv2 = new System.Windows.Forms.Label();
            this.lb_TlxPv3 = new System.Windows.Forms.Label();
            this.lb_TlxPv4 = new System.Windows.Forms.Label();
            this.lb_TlxAcR = new System.Windows.Forms.Label();
            this.lb_TlxAcS = new System.Windows.Forms.Label();
            this.lb_TlxAcT = new System.Windows.Forms.Label();
            this.lb_TlxAcLine = new System.Windows.Forms.Label();
            this.lb_TlxPF = new System.Windows.Forms.Label();
            this.lb_TlxIso = new System.Windows.Forms.Label();
            this.lb_TlxTracker = new System.Windows.Forms.Label();
            this.lb_TlxPBus = new System.Windows.Forms.Label();
            this.lb_TlxNBus = new System.Windows.Forms.Label();
            this.lb_TlxBus = new System.Windows.Forms.Label();
            this.lb_TlxAfci = new System.Windows.Forms.Label();
            this.lb_TlxDspDebug = new System.Windows.Forms.Label();
            this.lb_TlxM3Debug = new System.Windows.Forms.Label();
            this.lb_TlxBdc = new System.Windows.Forms.Label();
            this.lb_TlxGrid = new System.Windows.Forms.Label();
            this.lb_MaxStr1 = new System.Windows.Forms.Label();
            this.lb_MaxStr2 = new System.Windows.Forms.Label();
            this.lb_MaxStr3 = new System.Windows.Forms.Label();
            this.lb_MaxStr4 = new System.Windows.Forms.Label();
            this.lb_MaxStr5 = new System.Windows.Forms.Label();
            this.lb_MaxStr6 = new System.Windows.Forms.Label();
            this.lb_MaxStr7 = new System.Windows.Forms.Label();
            this.lb_MaxStr8 = new System.Windows.Forms.Label();
            this.lb_MaxStr9 = new System.Windows.Forms.Label();
            this.lb_MaxStr10 = new System.Windows.Forms.Label();
            this.lb_MaxStr11 = new System.Windows.Forms.Label();
            this.lb_MaxStr12 = new System.Windows.Forms.Label();
            this.lb_MaxStr13 = new System.Windows.Forms.Label();
            this.lb_MaxStr14 = new System.Windows.Forms.Label();
            this.lb_MaxStr15 = new System.Windows.Forms.Label();
            this.lb_MaxStr16 = new System.Windows.Forms.Label();
            this.lb_MaxStr17 = new System.Windows.Forms.Label();
            this.lb_MaxStr18 = new System.Windows.Forms.Label();
            this.lb_MaxStr19 = new System.Windows.Forms.Label();
            this.lb_MaxStr20 = new System.Windows.Forms.Label();
            this.lb_MaxStr21 = new System.Windows.Forms.Label();
            this.lb_MaxStr22 = new System.Windows.Forms.Label();
            this.lb_MaxStr23 = new System.Windows.Forms.Label();
            this.lb_MaxStr24 = new System.Windows.Forms.Label();
            this.lb_MaxStr25 = new System.Windows.Forms.Label();
            this.lb_MaxStr26 = new System.Windows.Forms.Label();
            this.lb_MaxStr27 = new System.Windows.Forms.Label();
            this.lb_MaxStr28 = new System.Windows.Forms.Label();
            this.lb_MaxStr29 = new System.Windows.Forms.Label();
            this.lb_MaxStr30 = new System.Windows.Forms.Label();
            this.lb_MaxStr31 = new System.Windows.Forms.Label();
            this.lb_MaxStr32 = new System.Windows.Forms.Label();
            this.lb_MaxAcR = new System.Windows.Forms.Label();
            this.lb_MaxAcS = new System.Windows.Forms.Label();
            this.lb_MaxAcT = new System.Windows.Forms.Label();
            this.lb_MaxPF = new System.Windows.Forms.Label();
            this.lb_MaxPBus = new System.Windows.Forms.Label();
            this.lb_MaxNBus = new System.Windows.Forms.Label();
            this.lb_MaxBus = new System.Windows.Forms.Label();
            this.lb_MaxIso = new System.Windows.Forms.Label();
            this.lb_MaxTIpm = new System.Windows.Forms.Label();
            this.lb_MaxTBoost = new System.Windows.Forms.Label();
            this.lb_MaxTInv = new System.Windows.Forms.Label();
            this.lb_MaxTResvd = new System.Windows.Forms.Label();
            this.lb_MaxCtR = new System.Windows.Forms.Label();
            this.lb_MaxCtS = new System.Windows.Forms.Label();
            this.lb_MaxCtT = new System.Windows.Forms.Label();
            this.lb_MaxCtI = new System.Windows.Forms.Label();
            this.lb_MaxPidV = new System.Windows.Forms.Label();
            this.lb_MaxCtQ = new System.Windows.Forms.Label();
            this.lb_MaxCtHarI = new System.Windows.Forms.Label();
            this.lb_MaxCompQ = new System.Windows.Forms.Label();
            this.lb_MaxCompHarI = new System.Windows.Forms.Label();
            this.lb_MaxSvg = new System.Windows.Forms.Label();
            this.panel18 = new System.Windows.Forms.Panel();
            this.panel19 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel21 = new System.Windows.Forms.Panel();
            this.panel22 = new System.Windows.Forms.Panel();
            this.panel23 = new System.Windows.Forms.Panel();
            this.panel25 = new System.Windows.Forms.Panel();
            this.panel26 = new System.Windows.Forms.Panel();
            this.panel27 = new System.Windows.Forms.Panel();
            this.panel28 = new System.Windows.Forms.Panel();
            this.labelHistorySN = new System.Windows.Forms.Label();
            this.labelHistoryDate = new System.Windows.Forms.Label();
            this.labelRunDataSN = new System.Windows.Forms.Label();
            this.labelRunDataStart = new System.Windows.Forms.Label();
            this.labelRunDataEnd = new System.Windows.Forms.Label();
            this.panel29 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel3Data = new System.Windows.Forms.Panel();
            this.panel30 = new System.Windows.Forms.Panel();
            this.panel31 = new System.Windows.Forms.Panel();
            this.panel32 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel89 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.groupBox_SPHDebug = new System.Windows.Forms.GroupBox();
            this.groupBox_SPHElectric = new System.Windows.Forms.GroupBox();
            this.panel93 = new System.Windows.Forms.Panel();
            this.panel94 = new System.Windows.Forms.Panel();
            this.panelSwitchINV = new System.Windows.Forms.TableLayoutPanel();
            this.panel_DiffCode = new System.Windows.Forms.Panel();
            this.panel_ModualInfo = new System.Windows.Forms.Panel();
            this.panel_SetAddr = new System.Windows.Forms.TableLayoutPanel();
            this.panel_TimeSettingTop = new System.Windows.Forms.Panel();
            this.panel_WITGenPort = new System.Windows.Forms.Panel();
            this.panel_sph_pv3 = new System.Windows.Forms.Panel();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pl_ComboboxSlave = new System.Windows.Forms.Panel();
            this.pl_Electric = new System.Windows.Forms.Panel();
            this.pl_Paraconfig = new System.Windows.Forms.Panel();
            this.pl_RecordFile = new System.Windows.Forms.Panel();
            this.pl_SPHDebug = new System.Windows.Forms.Panel();
            this.pl_SPH_Electric = new System.Windows.Forms.Panel();
            this.pl_SetConfig = new System.Windows.Forms.Panel();
            this.pl_autoTest = new System.Windows.Forms.Panel();
            this.pl_historyDataRecord = new System.Windows.Forms.Panel();
            this.pl_pv1 = new System.Windows.Forms.Panel();
            this.pl_pv2 = new System.Windows.Forms.Panel();
            this.pl_safetyPara = new System.Windows.Forms.Panel();
            this.pl_sphdebugmodel = new System.Windows.Forms.Panel();
            this.pl_timeSetting = new System.Windows.Forms.Panel();
            this.panel_TimePeriods = new System.Windows.Forms.Panel();
            this.label_TimeStart = new System.Windows.Forms.Label();
            this.label_TimeEnd = new System.Windows.Forms.Label();
            this.label_TimeMode = new System.Windows.Forms.Label();
            this.groupBox_TimePeriod1 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod2 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod3 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod4 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod5 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod6 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod7 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod8 = new System.Windows.Forms.GroupBox();
            this.groupBox_TimePeriod9 = new System.Windows.Forms.GroupBox();
            this.plflow = new System.Windows.Forms.Panel();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButtonAFFT = new System.Windows.Forms.RadioButton();
            this.radioButtonAStrength = new System.Windows.Forms.RadioButton();
            this.radioButtonBStrength = new System.Windows.Forms.RadioButton();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageBDCInfo = new System.Windows.Forms.TabPage();
            this.tabPageFaultInfo = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel14 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel24 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel28 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel29 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel32 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_AC_Outgrid = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_interval = new System.Windows.Forms.TableLayoutPanel();
            this.testToolStripMenuItem_IsStartSaveData = new System.Windows.Forms.ToolStripMenuItem();
            this.导出文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBox14 = new System.Windows.Forms.TextBox();
            this.textBox15 = new System.Windows.Forms.TextBox();
            this.textBox16 = new System.Windows.Forms.TextBox();
            this.textBox17 = new System.Windows.Forms.TextBox();
            this.textBox18 = new System.Windows.Forms.TextBox();
            this.textBox19 = new System.Windows.Forms.TextBox();
            this.textBox20 = new System.Windows.Forms.TextBox();
            this.textBox21 = new System.Windows.Forms.TextBox();
            this.textBox22 = new System.Windows.Forms.TextBox();
            this.textBox23 = new System.Windows.Forms.TextBox();
            this.textBox24 = new System.Windows.Forms.TextBox();
            this.textBox25 = new System.Windows.Forms.TextBox();
            this.textBox26 = new System.Windows.Forms.TextBox();
            this.textBox27 = new System.Windows.Forms.TextBox();
            this.textBox28 = new System.Windows.Forms.TextBox();
            this.textBox29 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox30 = new System.Windows.Forms.TextBox();
            this.textBox31 = new System.Windows.Forms.TextBox();
            this.textBox32 = new System.Windows.Forms.TextBox();
            this.textBox33 = new System.Windows.Forms.TextBox();
            this.textBox35_sn = new System.Windows.Forms.TextBox();
            this.textBox36 = new System.Windows.Forms.TextBox();
            this.textBox37 = new System.Windows.Forms.TextBox();
            this.textBox38 = new System.Windows.Forms.TextBox();
            this.textBox39 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox40 = new System.Windows.Forms.TextBox();
            this.textBox41 = new System.Windows.Forms.TextBox();
            this.textBox42 = new System.Windows.Forms.TextBox();
            this.textBox43 = new System.Windows.Forms.TextBox();
            this.textBox44 = new System.Windows.Forms.TextBox();
            this.textBox53 = new System.Windows.Forms.TextBox();
            this.textBox60 = new System.Windows.Forms.TextBox();
            this.textBox61 = new System.Windows.Forms.TextBox();
            this.textBox62 = new System.Windows.Forms.TextBox();
            this.textBox63 = new System.Windows.Forms.TextBox();
            this.textBox64 = new System.Windows.Forms.TextBox();
            this.textBox65 = new System.Windows.Forms.TextBox();
            this.textBox66 = new System.Windows.Forms.TextBox();
            this.textBox67 = new System.Windows.Forms.TextBox();
            this.textBox68 = new System.Windows.Forms.TextBox();
            this.textBox_mode = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStripLabel_UserManual = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel_UserName = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel_sysTime = new System.Windows.Forms.ToolStripLabel();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_checkVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_lb_NoticeVer = new System.Windows.Forms.ToolStripLabel();
            this.tsm_SysSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.txtDataReceived = new System.Windows.Forms.TextBox();
            this.txtOutputVoltageL2_N = new System.Windows.Forms.TextBox();
            this.uC_BinFileCombine1 = new ShineBus.UI.UC_BinFileCombine();
            this.uC_MultiCbbModbusSend = new ShineBus.UI.UC_MultiCombobox();
            this.uC_MultiCbbProductSetting = new ShineBus.UI.UC_MultiCombobox();
            this.uC_MultiCbbTimeSetting = new ShineBus.UI.UC_MultiCombobox();
            this.uC_MultiCbb_SPHdebug = new ShineBus.UI.UC_MultiCombobox();
            this.uC_SystemInformationSet1 = new ShineBus.UI.UC_SystemInformationSet();
            this.uc_DryContactFunction = new ShineBus.UI.UC_DryContactFunction();
            this.tLXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tL3XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sPH36KToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sPH410KToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sPAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mAXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mAX1500VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wITToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jPUSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wIT30ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.当前软件版本号ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.语言ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEN = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTW = new System.Windows.Forms.ToolStripMenuItem();
            this.Btn_openRecordFileLog = new System.Windows.Forms.Button();
            this.btn_sphDebugSet = new System.Windows.Forms.Button();
            this.button23 = new System.Windows.Forms.Button();
            this.button24 = new System.Windows.Forms.Button();
            this.button25 = new System.Windows.Forms.Button();
            this.button26 = new System.Windows.Forms.Button();
            this.button27 = new System.Windows.Forms.Button();
            this.button28 = new System.Windows.Forms.Button();
            this.button29 = new System.Windows.Forms.Button();
            this.button30 = new System.Windows.Forms.Button();
            this.button31 = new System.Windows.Forms.Button();
            this.button32 = new System.Windows.Forms.Button();
            this.button63 = new System.Windows.Forms.Button();
            this.Pl_safety.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Spc_safetyPara)).BeginInit();
            this.Spc_safetyPara.Panel1.SuspendLayout();
            this.Spc_safetyPara.Panel2.SuspendLayout();
            this.Spc_safetyPara.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.groupBox24.SuspendLayout();
            this.groupBox25.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.groupBox27.SuspendLayout();
            this.groupBox28.SuspendLayout();
            this.groupBox29.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox30.SuspendLayout();
            this.groupBox31.SuspendLayout();
            this.groupBox33.SuspendLayout();
            this.groupBox34.SuspendLayout();
            this.groupBox35.SuspendLayout();
            this.groupBox36.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.menuStrip2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel19.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel21.SuspendLayout();
            this.panel22.SuspendLayout();
            this.panel23.SuspendLayout();
            this.panel25.SuspendLayout();
            this.panel26.SuspendLayout();
            this.panel27.SuspendLayout();
            this.panel28.SuspendLayout();
            this.panel29.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel30.SuspendLayout();
            this.panel31.SuspendLayout();
            this.panel32.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel89.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel93.SuspendLayout();
            this.panel94.SuspendLayout();
            this.panelSwitchINV.SuspendLayout();
            this.panel_DiffCode.SuspendLayout();
            this.panel_ModualInfo.SuspendLayout();
            this.panel_SetAddr.SuspendLayout();
            this.panel_TimeSettingTop.SuspendLayout();
            this.panel_WITGenPort.SuspendLayout();
            this.panel_sph_pv3.SuspendLayout();
            this.pl_ComboboxSlave.SuspendLayout();
            this.pl_Electric.SuspendLayout();
            this.pl_Paraconfig.SuspendLayout();
            this.pl_RecordFile.SuspendLayout();
            this.pl_SPHDebug.SuspendLayout();
            this.pl_SPH_Electric.SuspendLayout();
            this.pl_SetConfig.SuspendLayout();
            this.pl_autoTest.SuspendLayout();
            this.pl_historyDataRecord.SuspendLayout();
            this.pl_pv1.SuspendLayout();
            this.pl_pv2.SuspendLayout();
            this.pl_safetyPara.SuspendLayout();
            this.pl_sphdebugmodel.SuspendLayout();
            this.pl_timeSetting.SuspendLayout();
            this.plflow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageBDCInfo.SuspendLayout();
            this.tabPageFaultInfo.SuspendLayout();
            this.tableLayoutPanel14.SuspendLayout();
            this.tableLayoutPanel24.SuspendLayout();
            this.tableLayoutPanel28.SuspendLayout();
            this.tableLayoutPanel29.SuspendLayout();
            this.tableLayoutPanel32.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel_AC_Outgrid.SuspendLayout();
            this.tableLayoutPanel_interval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            this.SuspendLayout();
            // 
            // DeviceStripMenuItem
            // 
            this.DeviceStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tLXToolStripMenuItem,
            this.tL3XToolStripMenuItem,
            this.sPH36KToolStripMenuItem,
            this.sPH410KToolStripMenuItem,
            this.sPAToolStripMenuItem,
            this.mAXToolStripMenuItem,
            this.mAX1500VToolStripMenuItem,
            this.wITToolStripMenuItem,
            this.wIT30ToolStripMenuItem,
            this.jPUSToolStripMenuItem});
            this.DeviceStripMenuItem.Name = "DeviceStripMenuItem";
            this.DeviceStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.DeviceStripMenuItem.Text = "DeviceStripMenuItem";
            // 
            // tsm_SysSetting
            // 
            this.tsm_SysSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testToolStripMenuItem_IsStartSaveData,
            this.导出文档ToolStripMenuItem,
            this.toolStripMenuItem4});
            this.tsm_SysSetting.Name = "tsm_SysSetting";
            this.tsm_SysSetting.Size = new System.Drawing.Size(120, 24);
            this.tsm_SysSetting.Text = "tsm_SysSetting";
            // 
            // 语言ToolStripMenuItem
            // 
            this.语言ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCN,
            this.toolStripMenuItemEN,
            this.toolStripMenuItemTW});
            this.语言ToolStripMenuItem.Name = "语言ToolStripMenuItem";
            this.语言ToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.语言ToolStripMenuItem.Text = "语言ToolStripMenuItem";
            // 
            // 当前软件版本号ToolStripMenuItem
            // 
            this.当前软件版本号ToolStripMenuItem.Name = "当前软件版本号ToolStripMenuItem";
            this.当前软件版本号ToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.当前软件版本号ToolStripMenuItem.Text = "当前软件版本号ToolStripMenuItem";
            this.当前软件版本号ToolStripMenuItem.Click += new System.EventHandler(this.当前软件版本号ToolStripMenuItem_Click);
            // 
            // tLXToolStripMenuItem
            // 
            this.tLXToolStripMenuItem.Name = "tLXToolStripMenuItem";
            this.tLXToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.tLXToolStripMenuItem.Tag = "TL-X";
            this.tLXToolStripMenuItem.Text = "TL-X";
            this.tLXToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // tL3XToolStripMenuItem
            // 
            this.tL3XToolStripMenuItem.Name = "tL3XToolStripMenuItem";
            this.tL3XToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.tL3XToolStripMenuItem.Tag = "TL3-X";
            this.tL3XToolStripMenuItem.Text = "TL3-X";
            this.tL3XToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // sPH36KToolStripMenuItem
            // 
            this.sPH36KToolStripMenuItem.Name = "sPH36KToolStripMenuItem";
            this.sPH36KToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.sPH36KToolStripMenuItem.Tag = "SPH3~6K";
            this.sPH36KToolStripMenuItem.Text = "SPH3~6K";
            this.sPH36KToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // sPH410KToolStripMenuItem
            // 
            this.sPH410KToolStripMenuItem.Name = "sPH410KToolStripMenuItem";
            this.sPH410KToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.sPH410KToolStripMenuItem.Tag = "SPH4~10K";
            this.sPH410KToolStripMenuItem.Text = "SPH4~10K";
            this.sPH410KToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // sPAToolStripMenuItem
            // 
            this.sPAToolStripMenuItem.Name = "sPAToolStripMenuItem";
            this.sPAToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.sPAToolStripMenuItem.Tag = "SPA";
            this.sPAToolStripMenuItem.Text = "SPA";
            this.sPAToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // mAXToolStripMenuItem
            // 
            this.mAXToolStripMenuItem.Name = "mAXToolStripMenuItem";
            this.mAXToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.mAXToolStripMenuItem.Tag = "MAX";
            this.mAXToolStripMenuItem.Text = "MAX";
            this.mAXToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // mAX1500VToolStripMenuItem
            // 
            this.mAX1500VToolStripMenuItem.Name = "mAX1500VToolStripMenuItem";
            this.mAX1500VToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.mAX1500VToolStripMenuItem.Tag = "MAX-1500V";
            this.mAX1500VToolStripMenuItem.Text = "MAX-1500V";
            this.mAX1500VToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // wITToolStripMenuItem
            // 
            this.wITToolStripMenuItem.Name = "wITToolStripMenuItem";
            this.wITToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.wITToolStripMenuItem.Tag = "WIT系列";
            this.wITToolStripMenuItem.Text = "WIT系列";
            this.wITToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // jPUSToolStripMenuItem
            // 
            this.jPUSToolStripMenuItem.Name = "jPUSToolStripMenuItem";
            this.jPUSToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.jPUSToolStripMenuItem.Tag = "JP/US裂相机型";
            this.jPUSToolStripMenuItem.Text = "JP/US裂相机型";
            this.jPUSToolStripMenuItem.Click += new System.EventHandler(this.tLXToolStripMenuItem_Click);
            // 
            // wIT30ToolStripMenuItem
            // 
            this.wIT30ToolStripMenuItem.Name = "wIT30ToolStripMenuItem";
            this.wIT30ToolStripMenuItem.Tag = "WIT-XHU/HU";
            this.wIT30ToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.wIT30ToolStripMenuItem.Text = "wIT30ToolStripMenuItem";
            // 
            // toolStripMenuItemCN
            // 
            this.toolStripMenuItemCN.Name = "toolStripMenuItemCN";
            this.toolStripMenuItemCN.Size = new System.Drawing.Size(120, 24);
            this.toolStripMenuItemCN.Text = "中文";
            this.toolStripMenuItemCN.Tag = "CN";
            this.toolStripMenuItemCN.Click += new System.EventHandler(this.ChangeLanguageToolStripMenuItem_Click);
            // 
            // toolStripMenuItemEN
            // 
            this.toolStripMenuItemEN.Name = "toolStripMenuItemEN";
            this.toolStripMenuItemEN.Size = new System.Drawing.Size(120, 24);
            this.toolStripMenuItemEN.Text = "English";
            this.toolStripMenuItemEN.Tag = "EN";
            this.toolStripMenuItemEN.Click += new System.EventHandler(this.ChangeLanguageToolStripMenuItem_Click);
            // 
            // toolStripMenuItemTW
            // 
            this.toolStripMenuItemTW.Name = "toolStripMenuItemTW";
            this.toolStripMenuItemTW.Size = new System.Drawing.Size(120, 24);
            this.toolStripMenuItemTW.Text = "繁體中文";
            this.toolStripMenuItemTW.Tag = "TW";
            this.toolStripMenuItemTW.Click += new System.EventHandler(this.ChangeLanguageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_checkVersion
            // 
            this.toolStripMenuItem_checkVersion.Name = "toolStripMenuItem_checkVersion";
            this.toolStripMenuItem_checkVersion.Size = new System.Drawing.Size(120, 24);
            this.toolStripMenuItem_checkVersion.Text = "toolStripMenuItem_checkVersion";
            this.toolStripMenuItem_checkVersion.Click += new System.EventHandler(this.toolStripMenuItem2_Click_1);
            // 
            // testToolStripMenuItem_IsStartSaveData
            // 
            this.testToolStripMenuItem_IsStartSaveData.Name = "testToolStripMenuItem_IsStartSaveData";
            this.testToolStripMenuItem_IsStartSaveData.Size = new System.Drawing.Size(120, 24);
            this.testToolStripMenuItem_IsStartSaveData.Text = "testToolStripMenuItem_IsStartSaveData";
            this.testToolStripMenuItem_IsStartSaveData.CheckedChanged += new System.EventHandler(this.test2ToolStripMenuItem_CheckedChanged);
            this.testToolStripMenuItem_IsStartSaveData.Click += new System.EventHandler(this.test2ToolStripMenuItem_Click);
            // 
            // 导出文档ToolStripMenuItem
            // 
            this.导出文档ToolStripMenuItem.Name = "导出文档ToolStripMenuItem";
            this.导出文档ToolStripMenuItem.Size = new System.Drawing.Size(120, 24);
            this.导出文档ToolStripMenuItem.Text = "导出文档";
            this.导出文档ToolStripMenuItem.Click += new System.EventHandler(this.导出文档ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(120, 24);
            this.toolStripMenuItem4.Text = "toolStripMenuItem4";
            foreach (string standard in new[] { "VDE AR-N 4105", "CEI0-21", "UL", "IEEE1547", "TORErzeuger" })
                this.toolStripMenuItem4.DropDownItems.Add(standard, null, this.toolStripMenuItemSafetyParaSet_Click);
            // 
            // toolStripLabel_UserManual
            // 
            this.toolStripLabel_UserManual.Name = "toolStripLabel_UserManual";
            this.toolStripLabel_UserManual.Size = new System.Drawing.Size(120, 24);
            this.toolStripLabel_UserManual.Text = "toolStripLabel_UserManual";
            this.toolStripLabel_UserManual.Click += new System.EventHandler(this.toolStripButton_UserManual_Click);
            // 
            // toolStripLabel_UserName
            // 
            this.toolStripLabel_UserName.Name = "toolStripLabel_UserName";
            this.toolStripLabel_UserName.Size = new System.Drawing.Size(120, 24);
            this.toolStripLabel_UserName.Text = "";
            // 
            // toolStripLabel_sysTime
            // 
            this.toolStripLabel_sysTime.Name = "toolStripLabel_sysTime";
            this.toolStripLabel_sysTime.Size = new System.Drawing.Size(120, 24);
            this.toolStripLabel_sysTime.Text = "toolStripLabel_sysTime";
            // 
            // toolStrip_lb_NoticeVer
            // 
            this.toolStrip_lb_NoticeVer.Name = "toolStrip_lb_NoticeVer";
            this.toolStrip_lb_NoticeVer.Size = new System.Drawing.Size(120, 24);
            this.toolStrip_lb_NoticeVer.Text = "";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeviceStripMenuItem,
            this.tsm_SysSetting,
            this.语言ToolStripMenuItem,
            this.当前软件版本号ToolStripMenuItem,
            this.toolStripMenuItem_checkVersion});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1100, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // menuStrip2
            // 
            this.menuStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_UserManual,
            this.toolStripLabel_UserName,
            this.toolStripLabel_sysTime,
            this.toolStrip_lb_NoticeVer,
            this.lb_StatusInformatBlock});
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Size = new System.Drawing.Size(1100, 25);
            this.menuStrip2.TabIndex = 1;
            // 
            // BtnConfigSet
            // 
            this.BtnConfigSet.Location = new System.Drawing.Point(5, 5);
            this.BtnConfigSet.Name = "BtnConfigSet";
            this.BtnConfigSet.Size = new System.Drawing.Size(100, 28);
            this.BtnConfigSet.TabIndex = 0;
            this.BtnConfigSet.Text = "BtnConfigSet";
            this.BtnConfigSet.UseVisualStyleBackColor = true;
            // 
            // BtnParaInfo
            // 
            this.BtnParaInfo.Location = new System.Drawing.Point(111, 5);
            this.BtnParaInfo.Name = "BtnParaInfo";
            this.BtnParaInfo.Size = new System.Drawing.Size(100, 28);
            this.BtnParaInfo.TabIndex = 1;
            this.BtnParaInfo.Text = "BtnParaInfo";
            this.BtnParaInfo.UseVisualStyleBackColor = true;
            // 
            // BtnsetCorrection
            // 
            this.BtnsetCorrection.Location = new System.Drawing.Point(355, 16);
            this.BtnsetCorrection.Name = "BtnsetCorrection";
            this.BtnsetCorrection.Size = new System.Drawing.Size(100, 28);
            this.BtnsetCorrection.TabIndex = 2;
            this.BtnsetCorrection.Text = "BtnsetCorrection";
            this.BtnsetCorrection.UseVisualStyleBackColor = true;
            this.BtnsetCorrection.Click += new System.EventHandler(this.BtnsetCorrection_Click);
            // 
            // SPHACInfo
            // 
            this.SPHACInfo.Location = new System.Drawing.Point(8, 50);
            this.SPHACInfo.Name = "SPHACInfo";
            this.SPHACInfo.Size = new System.Drawing.Size(140, 20);
            this.SPHACInfo.TabIndex = 3;
            this.SPHACInfo.Text = "SPHACInfo";
            // 
            // btn_read
            // 
            this.btn_read.Location = new System.Drawing.Point(230, 98);
            this.btn_read.Name = "btn_read";
            this.btn_read.Size = new System.Drawing.Size(100, 28);
            this.btn_read.TabIndex = 4;
            this.btn_read.Text = "btn_read";
            this.btn_read.UseVisualStyleBackColor = true;
            this.btn_read.Click += new System.EventHandler(this.btn_readSequenceMode_Click);
            // 
            // button13
            // 
            this.button13.Location = new System.Drawing.Point(125, 98);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(100, 28);
            this.button13.TabIndex = 5;
            this.button13.Text = "button13";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.button13_Click);
            // 
            // comboBox16
            // 
            this.comboBox16.Location = new System.Drawing.Point(125, 70);
            this.comboBox16.Name = "comboBox16";
            this.comboBox16.Size = new System.Drawing.Size(160, 20);
            this.comboBox16.TabIndex = 6;
            // 
            // comboBox22
            // 
            this.comboBox22.Location = new System.Drawing.Point(125, 20);
            this.comboBox22.Name = "comboBox22";
            this.comboBox22.Size = new System.Drawing.Size(140, 20);
            this.comboBox22.TabIndex = 7;
            // 
            // emsUi1
            // 
            this.emsUi1.Location = new System.Drawing.Point(151, 37);
            this.emsUi1.Name = "emsUi1";
            this.emsUi1.Size = new System.Drawing.Size(140, 24);
            this.emsUi1.TabIndex = 8;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lb_TlxPv1);
            this.groupBox1.Controls.Add(this.lb_TlxPv2);
            this.groupBox1.Controls.Add(this.lb_TlxPv3);
            this.groupBox1.Controls.Add(this.lb_TlxPv4);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label761);
            this.groupBox1.Location = new System.Drawing.Point(311, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 200);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.Text = "groupBox1";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.panel1);
            this.groupBox10.Location = new System.Drawing.Point(5, 241);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(300, 200);
            this.groupBox10.TabIndex = 10;
            this.groupBox10.Text = "groupBox10";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.label195);
            this.groupBox11.Controls.Add(this.label194);
            this.groupBox11.Controls.Add(this.label196);
            this.groupBox11.Controls.Add(this.label198);
            this.groupBox11.Controls.Add(this.label17);
            this.groupBox11.Controls.Add(this.label18);
            this.groupBox11.Controls.Add(this.lb_TlxIso);
            this.groupBox11.Controls.Add(this.lb_TlxTracker);
            this.groupBox11.Controls.Add(this.lb_TlxPBus);
            this.groupBox11.Controls.Add(this.lb_TlxNBus);
            this.groupBox11.Controls.Add(this.lb_TlxBus);
            this.groupBox11.Controls.Add(this.lb_TlxGrid);
            this.groupBox11.Controls.Add(this.label2006);
            this.groupBox11.Controls.Add(this.label197);
            this.groupBox11.Controls.Add(this.label3);
            this.groupBox11.Controls.Add(this.label202);
            this.groupBox11.Location = new System.Drawing.Point(311, 241);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(300, 200);
            this.groupBox11.TabIndex = 11;
            this.groupBox11.Text = "groupBox11";
            // 
            // groupBox12
            // 
            this.groupBox12.Location = new System.Drawing.Point(5, 445);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(300, 200);
            this.groupBox12.TabIndex = 12;
            this.groupBox12.Text = "groupBox12";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.label176);
            this.groupBox13.Controls.Add(this.lb_TlxAfci);
            this.groupBox13.Controls.Add(this.lb_TlxDspDebug);
            this.groupBox13.Controls.Add(this.lb_TlxM3Debug);
            this.groupBox13.Controls.Add(this.lb_TlxBdc);
            this.groupBox13.Controls.Add(this.label8);
            this.groupBox13.Location = new System.Drawing.Point(311, 445);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(300, 200);
            this.groupBox13.TabIndex = 13;
            this.groupBox13.Text = "groupBox13";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.label189);
            this.panel10.Controls.Add(this.label226);
            this.groupBox14.Controls.Add(this.label191);
            this.groupBox14.Controls.Add(this.lb_TlxAcR);
            this.groupBox14.Controls.Add(this.lb_TlxAcS);
            this.groupBox14.Controls.Add(this.lb_TlxAcT);
            this.groupBox14.Controls.Add(this.lb_TlxAcLine);
            this.groupBox14.Controls.Add(this.label190);
            this.groupBox14.Controls.Add(this.label14);
            this.groupBox14.Controls.Add(this.label95);
            this.groupBox14.Controls.Add(this.lb_TlxPF);
            this.groupBox14.Location = new System.Drawing.Point(5, 649);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(300, 200);
            this.groupBox14.TabIndex = 14;
            this.groupBox14.Text = "groupBox14";
            // 
            // groupBox15
            // 
            this.groupBox15.Location = new System.Drawing.Point(311, 649);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(300, 200);
            this.groupBox15.TabIndex = 15;
            this.groupBox15.Text = "groupBox15";
            // 
            // groupBox16
            // 
            this.groupBox16.Location = new System.Drawing.Point(5, 853);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(300, 200);
            this.groupBox16.TabIndex = 16;
            this.groupBox16.Text = "groupBox16";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.label377);
            this.groupBox17.Controls.Add(this.label368);
            this.groupBox17.Controls.Add(this.label375);
            this.groupBox17.Controls.Add(this.label366);
            this.groupBox17.Controls.Add(this.label373);
            this.groupBox17.Controls.Add(this.label367);
            this.groupBox17.Controls.Add(this.label371);
            this.groupBox17.Controls.Add(this.label365);
            this.groupBox17.Controls.Add(this.label653);
            this.groupBox17.Controls.Add(this.label654);
            this.groupBox17.Controls.Add(this.label380);
            this.groupBox17.Controls.Add(this.label364);
            this.groupBox17.Controls.Add(this.label330);
            this.groupBox17.Controls.Add(this.label329);
            this.groupBox17.Location = new System.Drawing.Point(330, 5);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(440, 200);
            this.groupBox17.TabIndex = 17;
            this.groupBox17.Text = "groupBox17";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.label414);
            this.groupBox18.Controls.Add(this.label369);
            this.groupBox18.Controls.Add(this.label437);
            this.groupBox18.Controls.Add(this.label359);
            this.groupBox18.Controls.Add(this.label370);
            this.groupBox18.Controls.Add(this.lb_SpaPv1);
            this.groupBox18.Controls.Add(this.label415);
            this.groupBox18.Controls.Add(this.label362);
            this.groupBox18.Controls.Add(this.label361);
            this.groupBox18.Controls.Add(this.label360);
            this.groupBox18.Controls.Add(this.label357);
            this.groupBox18.Controls.Add(this.lb_SpaPv2);
            this.groupBox18.Controls.Add(this.label413);
            this.groupBox18.Controls.Add(this.label407);
            this.groupBox18.Controls.Add(this.label408);
            this.groupBox18.Controls.Add(this.label409);
            this.groupBox18.Controls.Add(this.label410);
            this.groupBox18.Controls.Add(this.lb_SpaPvTotal);
            this.groupBox18.Controls.Add(this.label372);
            this.groupBox18.Controls.Add(this.label376);
            this.groupBox18.Location = new System.Drawing.Point(5, 260);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(320, 105);
            this.groupBox18.TabIndex = 18;
            this.groupBox18.Text = "groupBox18";
            // 
            // groupBox19
            // 
            this.groupBox19.Location = new System.Drawing.Point(311, 1057);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(300, 200);
            this.groupBox19.TabIndex = 19;
            this.groupBox19.Text = "groupBox19";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(5, 1261);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 200);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.Text = "groupBox2";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.lb_SpaSoc);
            this.groupBox20.Controls.Add(this.label350);
            this.groupBox20.Controls.Add(this.label354);
            this.groupBox20.Controls.Add(this.label352);
            this.groupBox20.Controls.Add(this.label661);
            this.groupBox20.Controls.Add(this.label662);
            this.groupBox20.Controls.Add(this.label351);
            this.groupBox20.Controls.Add(this.label348);
            this.groupBox20.Controls.Add(this.label356);
            this.groupBox20.Controls.Add(this.label358);
            this.groupBox20.Location = new System.Drawing.Point(330, 210);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(440, 130);
            this.groupBox20.TabIndex = 21;
            this.groupBox20.Text = "groupBox20";
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.label443);
            this.groupBox21.Controls.Add(this.label446);
            this.groupBox21.Controls.Add(this.label448);
            this.groupBox21.Controls.Add(this.lb_SpaOffgridR);
            this.groupBox21.Controls.Add(this.label444);
            this.groupBox21.Controls.Add(this.label447);
            this.groupBox21.Controls.Add(this.label449);
            this.groupBox21.Controls.Add(this.label441);
            this.groupBox21.Controls.Add(this.label442);
            this.groupBox21.Controls.Add(this.label445);
            this.groupBox21.Controls.Add(this.label335);
            this.groupBox21.Controls.Add(this.label440);
            this.groupBox21.Controls.Add(this.label338);
            this.groupBox21.Controls.Add(this.label341);
            this.groupBox21.Controls.Add(this.label333);
            this.groupBox21.Controls.Add(this.label339);
            this.groupBox21.Controls.Add(this.label336);
            this.groupBox21.Location = new System.Drawing.Point(330, 345);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(440, 125);
            this.groupBox21.TabIndex = 22;
            this.groupBox21.Text = "groupBox21";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.lb_MaxPBus);
            this.groupBox23.Controls.Add(this.label482);
            this.groupBox23.Controls.Add(this.lb_MaxNBus);
            this.groupBox23.Controls.Add(this.label481);
            this.groupBox23.Controls.Add(this.lb_MaxBus);
            this.groupBox23.Controls.Add(this.label480);
            this.groupBox23.Controls.Add(this.lb_MaxIso);
            this.groupBox23.Controls.Add(this.label483);
            this.groupBox23.Controls.Add(this.lb_MaxTIpm);
            this.groupBox23.Controls.Add(this.label478);
            this.groupBox23.Controls.Add(this.lb_MaxTBoost);
            this.groupBox23.Controls.Add(this.label477);
            this.groupBox23.Controls.Add(this.lb_MaxTInv);
            this.groupBox23.Controls.Add(this.label479);
            this.groupBox23.Controls.Add(this.lb_MaxTResvd);
            this.groupBox23.Controls.Add(this.label476);
            this.groupBox23.Controls.Add(this.label541);
            this.groupBox23.Controls.Add(this.label523);
            this.groupBox23.Controls.Add(this.label540);
            this.groupBox23.Controls.Add(this.label522);
            this.groupBox23.Controls.Add(this.label543);
            this.groupBox23.Controls.Add(this.label899);
            this.groupBox23.Controls.Add(this.label542);
            this.groupBox23.Controls.Add(this.label897);
            this.groupBox23.Controls.Add(this.lb_MaxCtR);
            this.groupBox23.Controls.Add(this.lb_MaxCtS);
            this.groupBox23.Controls.Add(this.lb_MaxCtT);
            this.groupBox23.Controls.Add(this.lb_MaxCtI);
            this.groupBox23.Controls.Add(this.lb_MaxPidV);
            this.groupBox23.Controls.Add(this.label466);
            this.groupBox23.Controls.Add(this.label461);
            this.groupBox23.Controls.Add(this.label454);
            this.groupBox23.Controls.Add(this.lb_MaxCtQ);
            this.groupBox23.Controls.Add(this.label464);
            this.groupBox23.Controls.Add(this.label457);
            this.groupBox23.Controls.Add(this.label452);
            this.groupBox23.Controls.Add(this.lb_MaxCtHarI);
            this.groupBox23.Controls.Add(this.label465);
            this.groupBox23.Controls.Add(this.label459);
            this.groupBox23.Controls.Add(this.label453);
            this.groupBox23.Controls.Add(this.lb_MaxCompQ);
            this.groupBox23.Controls.Add(this.label463);
            this.groupBox23.Controls.Add(this.label456);
            this.groupBox23.Controls.Add(this.label451);
            this.groupBox23.Controls.Add(this.lb_MaxCompHarI);
            this.groupBox23.Controls.Add(this.label462);
            this.groupBox23.Controls.Add(this.label455);
            this.groupBox23.Controls.Add(this.label450);
            this.groupBox23.Controls.Add(this.lb_MaxSvg);
            this.groupBox23.Controls.Add(this.label458);
            this.groupBox23.Location = new System.Drawing.Point(5, 595);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(765, 230);
            this.groupBox23.TabIndex = 23;
            this.groupBox23.Text = "groupBox23";
            // 
            // groupBox24
            // 
            this.groupBox24.Controls.Add(this.label499);
            this.groupBox24.Controls.Add(this.label502);
            this.groupBox24.Controls.Add(this.label500);
            this.groupBox24.Controls.Add(this.label503);
            this.groupBox24.Controls.Add(this.label497);
            this.groupBox24.Controls.Add(this.label498);
            this.groupBox24.Controls.Add(this.label495);
            this.groupBox24.Controls.Add(this.label496);
            this.groupBox24.Controls.Add(this.label501);
            this.groupBox24.Controls.Add(this.label504);
            this.groupBox24.Controls.Add(this.label567);
            this.groupBox24.Controls.Add(this.label568);
            this.groupBox24.Controls.Add(this.label_AtsVersionT);
            this.groupBox24.Controls.Add(this.lb_ATSVersion);
            this.groupBox24.Location = new System.Drawing.Point(330, 5);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(440, 200);
            this.groupBox24.TabIndex = 24;
            this.groupBox24.Text = "groupBox24";
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.label518);
            this.groupBox25.Controls.Add(this.label519);
            this.groupBox25.Controls.Add(this.label509);
            this.groupBox25.Controls.Add(this.lb_MaxAcR);
            this.groupBox25.Controls.Add(this.label520);
            this.groupBox25.Controls.Add(this.label521);
            this.groupBox25.Controls.Add(this.label507);
            this.groupBox25.Controls.Add(this.lb_MaxAcS);
            this.groupBox25.Controls.Add(this.label514);
            this.groupBox25.Controls.Add(this.label513);
            this.groupBox25.Controls.Add(this.label506);
            this.groupBox25.Controls.Add(this.lb_MaxAcT);
            this.groupBox25.Controls.Add(this.label512);
            this.groupBox25.Controls.Add(this.label511);
            this.groupBox25.Controls.Add(this.label505);
            this.groupBox25.Controls.Add(this.label510);
            this.groupBox25.Controls.Add(this.label508);
            this.groupBox25.Controls.Add(this.label573);
            this.groupBox25.Controls.Add(this.label574);
            this.groupBox25.Controls.Add(this.label566);
            this.groupBox25.Controls.Add(this.label555);
            this.groupBox25.Controls.Add(this.lb_MaxPF);
            this.groupBox25.Controls.Add(this.label556);
            this.groupBox25.Location = new System.Drawing.Point(5, 415);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(380, 175);
            this.groupBox25.TabIndex = 25;
            this.groupBox25.Text = "groupBox25";
            this.groupBox25.Enter += new System.EventHandler(this.groupBox25_Enter);
            // 
            // groupBox26
            // 
            this.groupBox26.Location = new System.Drawing.Point(5, 1873);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(300, 200);
            this.groupBox26.TabIndex = 26;
            this.groupBox26.Text = "groupBox26";
            // 
            // groupBox27
            // 
            this.groupBox27.Controls.Add(this.label561);
            this.groupBox27.Controls.Add(this.label557);
            this.groupBox27.Controls.Add(this.label563);
            this.groupBox27.Controls.Add(this.label558);
            this.groupBox27.Controls.Add(this.label562);
            this.groupBox27.Controls.Add(this.label559);
            this.groupBox27.Controls.Add(this.label564);
            this.groupBox27.Controls.Add(this.label560);
            this.groupBox27.Controls.Add(this.label492);
            this.groupBox27.Controls.Add(this.label475);
            this.groupBox27.Controls.Add(this.label569);
            this.groupBox27.Controls.Add(this.label571);
            this.groupBox27.Controls.Add(this.label570);
            this.groupBox27.Controls.Add(this.label572);
            this.groupBox27.Controls.Add(this.label382);
            this.groupBox27.Controls.Add(this.label411);
            this.groupBox27.Location = new System.Drawing.Point(390, 415);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(380, 175);
            this.groupBox27.TabIndex = 27;
            this.groupBox27.Text = "groupBox27";
            // 
            // groupBox28
            // 
            this.panel17.Controls.Add(this.lb_MaxStrVolt1);
            this.panel17.Controls.Add(this.lb_MaxStrCurr1);
            this.panel17.Controls.Add(this.lb_MaxStrVolt2);
            this.panel17.Controls.Add(this.lb_MaxStrCurr2);
            this.panel17.Controls.Add(this.lb_MaxStr1);
            this.panel17.Controls.Add(this.lb_MaxStr2);
            this.panel17.Controls.Add(this.lb_MaxStr3);
            this.panel17.Controls.Add(this.lb_MaxStr4);
            this.panel17.Controls.Add(this.lb_MaxStr5);
            this.panel17.Controls.Add(this.lb_MaxStr6);
            this.panel17.Controls.Add(this.lb_MaxStr7);
            this.panel17.Controls.Add(this.lb_MaxStr8);
            this.panel17.Controls.Add(this.lb_MaxStr9);
            this.panel17.Controls.Add(this.lb_MaxStr10);
            this.panel17.Controls.Add(this.lb_MaxStr11);
            this.panel17.Controls.Add(this.lb_MaxStr12);
            this.panel17.Controls.Add(this.lb_MaxStr13);
            this.panel17.Controls.Add(this.lb_MaxStr14);
            this.panel17.Controls.Add(this.lb_MaxStr15);
            this.panel17.Controls.Add(this.lb_MaxStr16);
            this.panel17.Controls.Add(this.lb_MaxStr17);
            this.panel17.Controls.Add(this.lb_MaxStr18);
            this.panel17.Controls.Add(this.lb_MaxStr19);
            this.panel17.Controls.Add(this.lb_MaxStr20);
            this.panel17.Controls.Add(this.lb_MaxStr21);
            this.panel17.Controls.Add(this.lb_MaxStr22);
            this.panel17.Controls.Add(this.lb_MaxStr23);
            this.panel17.Controls.Add(this.lb_MaxStr24);
            this.panel17.Controls.Add(this.lb_MaxStr25);
            this.panel17.Controls.Add(this.lb_MaxStr26);
            this.panel17.Controls.Add(this.lb_MaxStr27);
            this.panel17.Controls.Add(this.lb_MaxStr28);
            this.panel17.Controls.Add(this.lb_MaxStr29);
            this.panel17.Controls.Add(this.lb_MaxStr30);
            this.panel17.Controls.Add(this.lb_MaxStr31);
            this.panel17.Controls.Add(this.lb_MaxStr32);
            this.groupBox28.Location = new System.Drawing.Point(8, 233);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(65, 19);
            this.groupBox28.TabIndex = 28;
            this.groupBox28.Text = "groupBox28";
            // 
            // groupBox29
            // 
            this.groupBox29.Controls.Add(this.lb_MaxPv1);
            this.groupBox29.Controls.Add(this.lb_MaxPv2);
            this.groupBox29.Controls.Add(this.lb_MaxPv3);
            this.groupBox29.Controls.Add(this.lb_MaxPv4);
            this.groupBox29.Controls.Add(this.lb_MaxPv5);
            this.groupBox29.Controls.Add(this.lb_MaxPv6);
            this.groupBox29.Controls.Add(this.lb_MaxPv7);
            this.groupBox29.Controls.Add(this.lb_MaxPv8);
            this.groupBox29.Controls.Add(this.label628);
            this.groupBox29.Controls.Add(this.label638);
            this.groupBox29.Controls.Add(this.label637);
            this.groupBox29.Controls.Add(this.label640);
            this.groupBox29.Controls.Add(this.label639);
            this.groupBox29.Controls.Add(this.label642);
            this.groupBox29.Controls.Add(this.label641);
            this.groupBox29.Controls.Add(this.label644);
            this.groupBox29.Controls.Add(this.label643);
            this.groupBox29.Controls.Add(this.label627);
            this.groupBox29.Controls.Add(this.label646);
            this.groupBox29.Controls.Add(this.label645);
            this.groupBox29.Controls.Add(this.label649);
            this.groupBox29.Controls.Add(this.label647);
            this.groupBox29.Controls.Add(this.label651);
            this.groupBox29.Controls.Add(this.label648);
            this.groupBox29.Controls.Add(this.label652);
            this.groupBox29.Controls.Add(this.label650);
            this.groupBox29.Controls.Add(this.label818);
            this.groupBox29.Controls.Add(this.label830);
            this.groupBox29.Controls.Add(this.label831);
            this.groupBox29.Controls.Add(this.label832);
            this.groupBox29.Controls.Add(this.label833);
            this.groupBox29.Controls.Add(this.label834);
            this.groupBox29.Controls.Add(this.label835);
            this.groupBox29.Controls.Add(this.label836);
            this.groupBox29.Controls.Add(this.label837);
            this.groupBox29.Controls.Add(this.lb_MaxPv9);
            this.groupBox29.Controls.Add(this.lb_MaxPv10);
            this.groupBox29.Controls.Add(this.lb_MaxPv11);
            this.groupBox29.Controls.Add(this.lb_MaxPv12);
            this.groupBox29.Controls.Add(this.lb_MaxPv13);
            this.groupBox29.Controls.Add(this.lb_MaxPv14);
            this.groupBox29.Controls.Add(this.lb_MaxPv15);
            this.groupBox29.Controls.Add(this.lb_MaxPv16);
            this.groupBox29.Controls.Add(this.label819);
            this.groupBox29.Controls.Add(this.label838);
            this.groupBox29.Controls.Add(this.label839);
            this.groupBox29.Controls.Add(this.label840);
            this.groupBox29.Controls.Add(this.label841);
            this.groupBox29.Controls.Add(this.label842);
            this.groupBox29.Controls.Add(this.label843);
            this.groupBox29.Controls.Add(this.label844);
            this.groupBox29.Controls.Add(this.label845);
            this.groupBox29.Controls.Add(this.label820);
            this.groupBox29.Controls.Add(this.label846);
            this.groupBox29.Controls.Add(this.label847);
            this.groupBox29.Controls.Add(this.label848);
            this.groupBox29.Controls.Add(this.label849);
            this.groupBox29.Controls.Add(this.label850);
            this.groupBox29.Controls.Add(this.label851);
            this.groupBox29.Controls.Add(this.label852);
            this.groupBox29.Controls.Add(this.label853);
            this.groupBox29.Controls.Add(this.label821);
            this.groupBox29.Controls.Add(this.label854);
            this.groupBox29.Controls.Add(this.label855);
            this.groupBox29.Controls.Add(this.label856);
            this.groupBox29.Controls.Add(this.label857);
            this.groupBox29.Controls.Add(this.label858);
            this.groupBox29.Controls.Add(this.label859);
            this.groupBox29.Controls.Add(this.label860);
            this.groupBox29.Controls.Add(this.label861);
            this.groupBox29.Location = new System.Drawing.Point(8, 254);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(548, 154);
            this.groupBox29.TabIndex = 29;
            this.groupBox29.Text = "groupBox29";
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(5, 2281);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(300, 200);
            this.groupBox3.TabIndex = 30;
            this.groupBox3.Text = "groupBox3";
            // 
            // groupBox30
            // 
            this.groupBox30.Location = new System.Drawing.Point(311, 2281);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(300, 200);
            this.groupBox30.TabIndex = 31;
            this.groupBox30.Text = "groupBox30";
            // 
            // groupBox31
            // 
            this.groupBox31.Controls.Add(this.label345);
            this.groupBox31.Controls.Add(this.label342);
            this.groupBox31.Controls.Add(this.label343);
            this.groupBox31.Controls.Add(this.label340);
            this.groupBox31.Controls.Add(this.label349);
            this.groupBox31.Controls.Add(this.label346);
            this.groupBox31.Controls.Add(this.label347);
            this.groupBox31.Controls.Add(this.label344);
            this.groupBox31.Controls.Add(this.label427);
            this.groupBox31.Controls.Add(this.label431);
            this.groupBox31.Controls.Add(this.label428);
            this.groupBox31.Controls.Add(this.label432);
            this.groupBox31.Controls.Add(this.label655);
            this.groupBox31.Controls.Add(this.label656);
            this.groupBox31.Controls.Add(this.label658);
            this.groupBox31.Controls.Add(this.label657);
            this.groupBox31.Controls.Add(this.label337);
            this.groupBox31.Controls.Add(this.label334);
            this.groupBox31.Controls.Add(this.label659);
            this.groupBox31.Controls.Add(this.label660);
            this.groupBox31.Controls.Add(this.label886);
            this.groupBox31.Controls.Add(this.label892);
            this.groupBox31.Controls.Add(this.label887);
            this.groupBox31.Controls.Add(this.label893);
            this.groupBox31.Controls.Add(this.label888);
            this.groupBox31.Controls.Add(this.label894);
            this.groupBox31.Controls.Add(this.label889);
            this.groupBox31.Controls.Add(this.label895);
            this.groupBox31.Location = new System.Drawing.Point(5, 480);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(765, 115);
            this.groupBox31.TabIndex = 32;
            this.groupBox31.Text = "groupBox31";
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(311, 2485);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(300, 200);
            this.groupBox4.TabIndex = 33;
            this.groupBox4.Text = "groupBox4";
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(5, 2689);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(300, 200);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.Text = "groupBox5";
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(311, 2689);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(300, 200);
            this.groupBox6.TabIndex = 35;
            this.groupBox6.Text = "groupBox6";
            // 
            // groupBox7
            // 
            this.groupBox7.Location = new System.Drawing.Point(5, 2893);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(300, 200);
            this.groupBox7.TabIndex = 36;
            this.groupBox7.Text = "groupBox7";
            // 
            // groupBox8
            // 
            this.groupBox8.Location = new System.Drawing.Point(311, 2893);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(300, 200);
            this.groupBox8.TabIndex = 37;
            this.groupBox8.Text = "groupBox8";
            // 
            // groupBox9
            // 
            this.groupBox9.Location = new System.Drawing.Point(5, 3097);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(300, 200);
            this.groupBox9.TabIndex = 38;
            this.groupBox9.Text = "groupBox9";
            // 
            // label153
            // 
            this.label153.Location = new System.Drawing.Point(311, 3097);
            this.label153.Name = "label153";
            this.label153.Size = new System.Drawing.Size(140, 20);
            this.label153.TabIndex = 39;
            this.label153.Text = "label153";
            // 
            // label154
            // 
            this.label154.Location = new System.Drawing.Point(457, 3097);
            this.label154.Name = "label154";
            this.label154.Size = new System.Drawing.Size(140, 20);
            this.label154.TabIndex = 40;
            this.label154.Text = "label154";
            // 
            // label155
            // 
            this.label155.Location = new System.Drawing.Point(603, 3097);
            this.label155.Name = "label155";
            this.label155.Size = new System.Drawing.Size(140, 20);
            this.label155.TabIndex = 41;
            this.label155.Text = "label155";
            // 
            // label156
            // 
            this.label156.Location = new System.Drawing.Point(749, 3097);
            this.label156.Name = "label156";
            this.label156.Size = new System.Drawing.Size(140, 20);
            this.label156.TabIndex = 42;
            this.label156.Text = "label156";
            // 
            // label165
            // 
            this.label165.Location = new System.Drawing.Point(335, 104);
            this.label165.Name = "label165";
            this.label165.Size = new System.Drawing.Size(250, 20);
            this.label165.TabIndex = 43;
            this.label165.Text = "";
            // 
            // label166
            // 
            this.label166.Location = new System.Drawing.Point(125, 140);
            this.label166.Name = "label166";
            this.label166.Size = new System.Drawing.Size(260, 20);
            this.label166.TabIndex = 44;
            this.label166.Text = "";
            // 
            // label167
            // 
            this.label167.Location = new System.Drawing.Point(125, 164);
            this.label167.Name = "label167";
            this.label167.Size = new System.Drawing.Size(260, 20);
            this.label167.TabIndex = 45;
            this.label167.Text = "";
            // 
            // label168
            // 
            this.label168.Location = new System.Drawing.Point(10, 140);
            this.label168.Name = "label168";
            this.label168.Size = new System.Drawing.Size(110, 20);
            this.label168.TabIndex = 46;
            this.label168.Text = "label168";
            // 
            // label169
            // 
            this.label169.Location = new System.Drawing.Point(10, 164);
            this.label169.Name = "label169";
            this.label169.Size = new System.Drawing.Size(110, 20);
            this.label169.TabIndex = 47;
            this.label169.Text = "label169";
            // 
            // label170
            // 
            this.label170.Location = new System.Drawing.Point(445, 164);
            this.label170.Name = "label170";
            this.label170.Size = new System.Drawing.Size(260, 20);
            this.label170.TabIndex = 48;
            this.label170.Text = "";
            // 
            // label171
            // 
            this.label171.Location = new System.Drawing.Point(445, 140);
            this.label171.Name = "label171";
            this.label171.Size = new System.Drawing.Size(260, 20);
            this.label171.TabIndex = 49;
            this.label171.Text = "";
            // 
            // label172
            // 
            this.label172.Location = new System.Drawing.Point(10, 14);
            this.label172.Name = "label172";
            this.label172.Size = new System.Drawing.Size(110, 20);
            this.label172.TabIndex = 50;
            this.label172.Text = "label172";
            // 
            // label173
            // 
            this.label173.Location = new System.Drawing.Point(10, 44);
            this.label173.Name = "label173";
            this.label173.Size = new System.Drawing.Size(110, 20);
            this.label173.TabIndex = 51;
            this.label173.Text = "label173";
            // 
            // label174
            // 
            this.label174.Location = new System.Drawing.Point(390, 140);
            this.label174.Name = "label174";
            this.label174.Size = new System.Drawing.Size(50, 20);
            this.label174.TabIndex = 52;
            this.label174.Text = "label174";
            // 
            // label175
            // 
            this.label175.Location = new System.Drawing.Point(390, 164);
            this.label175.Name = "label175";
            this.label175.Size = new System.Drawing.Size(50, 20);
            this.label175.TabIndex = 53;
            this.label175.Text = "label175";
            // 
            // label329
            // 
            this.label329.Location = new System.Drawing.Point(108, 152);
            this.label329.Name = "label329";
            this.label329.Size = new System.Drawing.Size(320, 20);
            this.label329.TabIndex = 54;
            this.label329.Text = "label329";
            // 
            // label330
            // 
            this.label330.Location = new System.Drawing.Point(8, 152);
            this.label330.Name = "label330";
            this.label330.Size = new System.Drawing.Size(100, 20);
            this.label330.TabIndex = 55;
            this.label330.Text = "label330";
            // 
            // label331
            // 
            this.label331.Location = new System.Drawing.Point(138, 154);
            this.label331.Name = "label331";
            this.label331.Size = new System.Drawing.Size(120, 20);
            this.label331.TabIndex = 56;
            this.label331.Text = "label331";
            // 
            // label332
            // 
            this.label332.Location = new System.Drawing.Point(8, 154);
            this.label332.Name = "label332";
            this.label332.Size = new System.Drawing.Size(130, 20);
            this.label332.TabIndex = 57;
            this.label332.Text = "label332";
            // 
            // label333
            // 
            this.label333.Location = new System.Drawing.Point(248, 76);
            this.label333.Name = "label333";
            this.label333.Size = new System.Drawing.Size(96, 20);
            this.label333.TabIndex = 58;
            this.label333.Text = "label333";
            // 
            // label334
            // 
            this.label334.Location = new System.Drawing.Point(508, 18);
            this.label334.Name = "label334";
            this.label334.Size = new System.Drawing.Size(65, 20);
            this.label334.TabIndex = 59;
            this.label334.Text = "label334";
            // 
            // label335
            // 
            this.label335.Location = new System.Drawing.Point(248, 56);
            this.label335.Name = "label335";
            this.label335.Size = new System.Drawing.Size(96, 20);
            this.label335.TabIndex = 60;
            this.label335.Text = "label335";
            // 
            // label336
            // 
            this.label336.Location = new System.Drawing.Point(88, 98);
            this.label336.Name = "label336";
            this.label336.Size = new System.Drawing.Size(120, 20);
            this.label336.TabIndex = 61;
            this.label336.Text = "label336";
            // 
            // label337
            // 
            this.label337.Location = new System.Drawing.Point(388, 18);
            this.label337.Name = "label337";
            this.label337.Size = new System.Drawing.Size(120, 20);
            this.label337.TabIndex = 62;
            this.label337.Text = "label337";
            // 
            // label338
            // 
            this.label338.Location = new System.Drawing.Point(48, 76);
            this.label338.Name = "label338";
            this.label338.Size = new System.Drawing.Size(96, 20);
            this.label338.TabIndex = 63;
            this.label338.Text = "label338";
            // 
            // label339
            // 
            this.label339.Location = new System.Drawing.Point(8, 98);
            this.label339.Name = "label339";
            this.label339.Size = new System.Drawing.Size(80, 20);
            this.label339.TabIndex = 64;
            this.label339.Text = "label339";
            // 
            // label340
            // 
            this.label340.Location = new System.Drawing.Point(128, 40);
            this.label340.Name = "label340";
            this.label340.Size = new System.Drawing.Size(65, 20);
            this.label340.TabIndex = 65;
            this.label340.Text = "label340";
            // 
            // label341
            // 
            this.label341.Location = new System.Drawing.Point(148, 76);
            this.label341.Name = "label341";
            this.label341.Size = new System.Drawing.Size(96, 20);
            this.label341.TabIndex = 66;
            this.label341.Text = "label341";
            // 
            // label342
            // 
            this.label342.Location = new System.Drawing.Point(128, 18);
            this.label342.Name = "label342";
            this.label342.Size = new System.Drawing.Size(65, 20);
            this.label342.TabIndex = 67;
            this.label342.Text = "label342";
            // 
            // label343
            // 
            this.label343.Location = new System.Drawing.Point(8, 40);
            this.label343.Name = "label343";
            this.label343.Size = new System.Drawing.Size(120, 20);
            this.label343.TabIndex = 68;
            this.label343.Text = "label343";
            // 
            // label344
            // 
            this.label344.Location = new System.Drawing.Point(128, 84);
            this.label344.Name = "label344";
            this.label344.Size = new System.Drawing.Size(65, 20);
            this.label344.TabIndex = 69;
            this.label344.Text = "label344";
            // 
            // label345
            // 
            this.label345.Location = new System.Drawing.Point(8, 18);
            this.label345.Name = "label345";
            this.label345.Size = new System.Drawing.Size(120, 20);
            this.label345.TabIndex = 70;
            this.label345.Text = "label345";
            // 
            // label346
            // 
            this.label346.Location = new System.Drawing.Point(128, 62);
            this.label346.Name = "label346";
            this.label346.Size = new System.Drawing.Size(65, 20);
            this.label346.TabIndex = 71;
            this.label346.Text = "label346";
            // 
            // label347
            // 
            this.label347.Location = new System.Drawing.Point(8, 84);
            this.label347.Name = "label347";
            this.label347.Size = new System.Drawing.Size(120, 20);
            this.label347.TabIndex = 72;
            this.label347.Text = "label347";
            // 
            // label348
            // 
            this.label348.Location = new System.Drawing.Point(138, 81);
            this.label348.Name = "label348";
            this.label348.Size = new System.Drawing.Size(200, 20);
            this.label348.TabIndex = 73;
            this.label348.Text = "label348";
            // 
            // label349
            // 
            this.label349.Location = new System.Drawing.Point(8, 62);
            this.label349.Name = "label349";
            this.label349.Size = new System.Drawing.Size(120, 20);
            this.label349.TabIndex = 74;
            this.label349.Text = "label349";
            // 
            // label350
            // 
            this.label350.Location = new System.Drawing.Point(138, 18);
            this.label350.Name = "label350";
            this.label350.Size = new System.Drawing.Size(200, 20);
            this.label350.TabIndex = 75;
            this.label350.Text = "label350";
            // 
            // label351
            // 
            this.label351.Location = new System.Drawing.Point(8, 81);
            this.label351.Name = "label351";
            this.label351.Size = new System.Drawing.Size(130, 20);
            this.label351.TabIndex = 76;
            this.label351.Text = "label351";
            // 
            // label352
            // 
            this.label352.Location = new System.Drawing.Point(138, 39);
            this.label352.Name = "label352";
            this.label352.Size = new System.Drawing.Size(200, 20);
            this.label352.TabIndex = 77;
            this.label352.Text = "label352";
            // 
            // label354
            // 
            this.label354.Location = new System.Drawing.Point(8, 39);
            this.label354.Name = "label354";
            this.label354.Size = new System.Drawing.Size(130, 20);
            this.label354.TabIndex = 78;
            this.label354.Text = "label354";
            // 
            // label355
            // 
            this.label355.Location = new System.Drawing.Point(138, 214);
            this.label355.Name = "label355";
            this.label355.Size = new System.Drawing.Size(120, 20);
            this.label355.TabIndex = 79;
            this.label355.Text = "label355";
            // 
            // label356
            // 
            this.label356.Location = new System.Drawing.Point(8, 102);
            this.label356.Name = "label356";
            this.label356.Size = new System.Drawing.Size(130, 20);
            this.label356.TabIndex = 80;
            this.label356.Text = "label356";
            // 
            // label357
            // 
            this.label357.Location = new System.Drawing.Point(266, 36);
            this.label357.Name = "label357";
            this.label357.Size = new System.Drawing.Size(51, 20);
            this.label357.TabIndex = 81;
            this.label357.Text = "label357";
            // 
            // label358
            // 
            this.label358.Location = new System.Drawing.Point(138, 102);
            this.label358.Name = "label358";
            this.label358.Size = new System.Drawing.Size(200, 20);
            this.label358.TabIndex = 82;
            this.label358.Text = "label358";
            // 
            // label359
            // 
            this.label359.Location = new System.Drawing.Point(211, 16);
            this.label359.Name = "label359";
            this.label359.Size = new System.Drawing.Size(51, 20);
            this.label359.TabIndex = 83;
            this.label359.Text = "label359";
            // 
            // label360
            // 
            this.label360.Location = new System.Drawing.Point(211, 36);
            this.label360.Name = "label360";
            this.label360.Size = new System.Drawing.Size(51, 20);
            this.label360.TabIndex = 84;
            this.label360.Text = "label360";
            // 
            // label361
            // 
            this.label361.Location = new System.Drawing.Point(156, 36);
            this.label361.Name = "label361";
            this.label361.Size = new System.Drawing.Size(51, 20);
            this.label361.TabIndex = 85;
            this.label361.Text = "label361";
            // 
            // label362
            // 
            this.label362.Location = new System.Drawing.Point(101, 36);
            this.label362.Name = "label362";
            this.label362.Size = new System.Drawing.Size(51, 20);
            this.label362.TabIndex = 86;
            this.label362.Text = "label362";
            // 
            // label363
            // 
            this.label363.Location = new System.Drawing.Point(138, 174);
            this.label363.Name = "label363";
            this.label363.Size = new System.Drawing.Size(120, 20);
            this.label363.TabIndex = 87;
            this.label363.Text = "label363";
            // 
            // label364
            // 
            this.label364.Location = new System.Drawing.Point(108, 130);
            this.label364.Name = "label364";
            this.label364.Size = new System.Drawing.Size(320, 20);
            this.label364.TabIndex = 88;
            this.label364.Text = "label364";
            // 
            // label365
            // 
            this.label365.Location = new System.Drawing.Point(108, 86);
            this.label365.Name = "label365";
            this.label365.Size = new System.Drawing.Size(320, 20);
            this.label365.TabIndex = 89;
            this.label365.Text = "label365";
            // 
            // label366
            // 
            this.label366.Location = new System.Drawing.Point(108, 42);
            this.label366.Name = "label366";
            this.label366.Size = new System.Drawing.Size(320, 20);
            this.label366.TabIndex = 90;
            this.label366.Text = "label366";
            // 
            // label367
            // 
            this.label367.Location = new System.Drawing.Point(108, 64);
            this.label367.Name = "label367";
            this.label367.Size = new System.Drawing.Size(320, 20);
            this.label367.TabIndex = 91;
            this.label367.Text = "label367";
            // 
            // label368
            // 
            this.label368.Location = new System.Drawing.Point(108, 20);
            this.label368.Name = "label368";
            this.label368.Size = new System.Drawing.Size(320, 20);
            this.label368.TabIndex = 92;
            this.label368.Text = "label368";
            // 
            // label369
            // 
            this.label369.Location = new System.Drawing.Point(101, 16);
            this.label369.Name = "label369";
            this.label369.Size = new System.Drawing.Size(51, 20);
            this.label369.TabIndex = 93;
            this.label369.Text = "label369";
            // 
            // label370
            // 
            this.label370.Location = new System.Drawing.Point(266, 16);
            this.label370.Name = "label370";
            this.label370.Size = new System.Drawing.Size(51, 20);
            this.label370.TabIndex = 94;
            this.label370.Text = "label370";
            // 
            // label371
            // 
            this.label371.Location = new System.Drawing.Point(8, 86);
            this.label371.Name = "label371";
            this.label371.Size = new System.Drawing.Size(100, 20);
            this.label371.TabIndex = 95;
            this.label371.Text = "label371";
            // 
            // label372
            // 
            this.label372.Location = new System.Drawing.Point(211, 76);
            this.label372.Name = "label372";
            this.label372.Size = new System.Drawing.Size(51, 20);
            this.label372.TabIndex = 96;
            this.label372.Text = "label372";
            // 
            // label373
            // 
            this.label373.Location = new System.Drawing.Point(8, 64);
            this.label373.Name = "label373";
            this.label373.Size = new System.Drawing.Size(100, 20);
            this.label373.TabIndex = 97;
            this.label373.Text = "label373";
            // 
            // label374
            // 
            this.label374.Location = new System.Drawing.Point(151, 3517);
            this.label374.Name = "label374";
            this.label374.Size = new System.Drawing.Size(140, 20);
            this.label374.TabIndex = 98;
            this.label374.Text = "label374";
            // 
            // label375
            // 
            this.label375.Location = new System.Drawing.Point(8, 42);
            this.label375.Name = "label375";
            this.label375.Size = new System.Drawing.Size(100, 20);
            this.label375.TabIndex = 99;
            this.label375.Text = "label375";
            // 
            // label376
            // 
            this.label376.Location = new System.Drawing.Point(266, 76);
            this.label376.Name = "label376";
            this.label376.Size = new System.Drawing.Size(51, 20);
            this.label376.TabIndex = 100;
            this.label376.Text = "label376";
            // 
            // label377
            // 
            this.label377.Location = new System.Drawing.Point(8, 20);
            this.label377.Name = "label377";
            this.label377.Size = new System.Drawing.Size(100, 20);
            this.label377.TabIndex = 101;
            this.label377.Text = "label377";
            // 
            // label378
            // 
            this.label378.Location = new System.Drawing.Point(8, 174);
            this.label378.Name = "label378";
            this.label378.Size = new System.Drawing.Size(130, 20);
            this.label378.TabIndex = 102;
            this.label378.Text = "label378";
            // 
            // label379
            // 
            this.label379.Location = new System.Drawing.Point(737, 261);
            this.label379.Name = "label379";
            this.label379.Size = new System.Drawing.Size(60, 17);
            this.label379.TabIndex = 103;
            this.label379.Text = "label379";
            // 
            // label380
            // 
            this.label380.Location = new System.Drawing.Point(8, 130);
            this.label380.Name = "label380";
            this.label380.Size = new System.Drawing.Size(100, 20);
            this.label380.TabIndex = 104;
            this.label380.Text = "label380";
            // 
            // label381
            // 
            this.label381.Location = new System.Drawing.Point(297, 3541);
            this.label381.Name = "label381";
            this.label381.Size = new System.Drawing.Size(140, 20);
            this.label381.TabIndex = 105;
            this.label381.Text = "label381";
            // 
            // label382
            // 
            this.label382.Location = new System.Drawing.Point(8, 149);
            this.label382.Name = "label382";
            this.label382.Size = new System.Drawing.Size(110, 20);
            this.label382.TabIndex = 106;
            this.label382.Text = "label382";
            // 
            // label416
            // 
            this.label416.Location = new System.Drawing.Point(48, 110);
            this.label416.Name = "label416";
            this.label416.Size = new System.Drawing.Size(96, 20);
            this.label416.TabIndex = 107;
            this.label416.Text = "label416";
            // 
            // label417
            // 
            this.label417.Location = new System.Drawing.Point(48, 70);
            this.label417.Name = "label417";
            this.label417.Size = new System.Drawing.Size(96, 20);
            this.label417.TabIndex = 108;
            this.label417.Text = "label417";
            // 
            // label418
            // 
            this.label418.Location = new System.Drawing.Point(48, 90);
            this.label418.Name = "label418";
            this.label418.Size = new System.Drawing.Size(96, 20);
            this.label418.TabIndex = 109;
            this.label418.Text = "label418";
            // 
            // label419
            // 
            this.label419.Location = new System.Drawing.Point(151, 3565);
            this.label419.Name = "label419";
            this.label419.Size = new System.Drawing.Size(140, 20);
            this.label419.TabIndex = 110;
            this.label419.Text = "label419";
            // 
            // label420
            // 
            this.label420.Location = new System.Drawing.Point(8, 110);
            this.label420.Name = "label420";
            this.label420.Size = new System.Drawing.Size(38, 20);
            this.label420.TabIndex = 111;
            this.label420.Text = "S";
            // 
            // label421
            // 
            this.label421.Location = new System.Drawing.Point(148, 110);
            this.label421.Name = "label421";
            this.label421.Size = new System.Drawing.Size(96, 20);
            this.label421.TabIndex = 112;
            this.label421.Text = "label421";
            // 
            // label422
            // 
            this.label422.Location = new System.Drawing.Point(248, 110);
            this.label422.Name = "label422";
            this.label422.Size = new System.Drawing.Size(96, 20);
            this.label422.TabIndex = 113;
            this.label422.Text = "label422";
            // 
            // label423
            // 
            this.label423.Location = new System.Drawing.Point(8, 194);
            this.label423.Name = "label423";
            this.label423.Size = new System.Drawing.Size(130, 20);
            this.label423.TabIndex = 114;
            this.label423.Text = "label423";
            // 
            // label424
            // 
            this.label424.Location = new System.Drawing.Point(138, 194);
            this.label424.Name = "label424";
            this.label424.Size = new System.Drawing.Size(120, 20);
            this.label424.TabIndex = 115;
            this.label424.Text = "label424";
            // 
            // label425
            // 
            this.label425.Location = new System.Drawing.Point(148, 70);
            this.label425.Name = "label425";
            this.label425.Size = new System.Drawing.Size(96, 20);
            this.label425.TabIndex = 116;
            this.label425.Text = "label425";
            // 
            // label426
            // 
            this.label426.Location = new System.Drawing.Point(248, 70);
            this.label426.Name = "label426";
            this.label426.Size = new System.Drawing.Size(96, 20);
            this.label426.TabIndex = 117;
            this.label426.Text = "label426";
            // 
            // label427
            // 
            this.label427.Location = new System.Drawing.Point(198, 18);
            this.label427.Name = "label427";
            this.label427.Size = new System.Drawing.Size(120, 20);
            this.label427.TabIndex = 118;
            this.label427.Text = "label427";
            // 
            // label428
            // 
            this.label428.Location = new System.Drawing.Point(198, 40);
            this.label428.Name = "label428";
            this.label428.Size = new System.Drawing.Size(120, 20);
            this.label428.TabIndex = 119;
            this.label428.Text = "label428";
            // 
            // label429
            // 
            this.label429.Location = new System.Drawing.Point(148, 90);
            this.label429.Name = "label429";
            this.label429.Size = new System.Drawing.Size(96, 20);
            this.label429.TabIndex = 120;
            this.label429.Text = "label429";
            // 
            // label430
            // 
            this.label430.Location = new System.Drawing.Point(248, 90);
            this.label430.Name = "label430";
            this.label430.Size = new System.Drawing.Size(96, 20);
            this.label430.TabIndex = 121;
            this.label430.Text = "label430";
            // 
            // label431
            // 
            this.label431.Location = new System.Drawing.Point(318, 18);
            this.label431.Name = "label431";
            this.label431.Size = new System.Drawing.Size(65, 20);
            this.label431.TabIndex = 122;
            this.label431.Text = "label431";
            // 
            // label432
            // 
            this.label432.Location = new System.Drawing.Point(318, 40);
            this.label432.Name = "label432";
            this.label432.Size = new System.Drawing.Size(65, 20);
            this.label432.TabIndex = 123;
            this.label432.Text = "label432";
            // 
            // label433
            // 
            this.label433.Location = new System.Drawing.Point(48, 130);
            this.label433.Name = "label433";
            this.label433.Size = new System.Drawing.Size(96, 20);
            this.label433.TabIndex = 124;
            this.label433.Text = "label433";
            // 
            // label434
            // 
            this.label434.Location = new System.Drawing.Point(8, 130);
            this.label434.Name = "label434";
            this.label434.Size = new System.Drawing.Size(38, 20);
            this.label434.TabIndex = 125;
            this.label434.Text = "T";
            // 
            // label435
            // 
            this.label435.Location = new System.Drawing.Point(148, 130);
            this.label435.Name = "label435";
            this.label435.Size = new System.Drawing.Size(96, 20);
            this.label435.TabIndex = 126;
            this.label435.Text = "label435";
            // 
            // label436
            // 
            this.label436.Location = new System.Drawing.Point(248, 130);
            this.label436.Name = "label436";
            this.label436.Size = new System.Drawing.Size(96, 20);
            this.label436.TabIndex = 127;
            this.label436.Text = "label436";
            // 
            // label437
            // 
            this.label437.Location = new System.Drawing.Point(156, 16);
            this.label437.Name = "label437";
            this.label437.Size = new System.Drawing.Size(51, 20);
            this.label437.TabIndex = 128;
            this.label437.Text = "label437";
            // 
            // label438
            // 
            this.label438.Location = new System.Drawing.Point(138, 234);
            this.label438.Name = "label438";
            this.label438.Size = new System.Drawing.Size(120, 20);
            this.label438.TabIndex = 129;
            this.label438.Text = "label438";
            // 
            // label439
            // 
            this.label439.Location = new System.Drawing.Point(443, 3637);
            this.label439.Name = "label439";
            this.label439.Size = new System.Drawing.Size(140, 20);
            this.label439.TabIndex = 130;
            this.label439.Text = "label439";
            // 
            // label440
            // 
            this.label440.Location = new System.Drawing.Point(8, 76);
            this.label440.Name = "label440";
            this.label440.Size = new System.Drawing.Size(38, 20);
            this.label440.TabIndex = 131;
            this.label440.Text = "T";
            // 
            // label441
            // 
            this.label441.Location = new System.Drawing.Point(8, 56);
            this.label441.Name = "label441";
            this.label441.Size = new System.Drawing.Size(38, 20);
            this.label441.TabIndex = 132;
            this.label441.Text = "S";
            // 
            // label442
            // 
            this.label442.Location = new System.Drawing.Point(48, 56);
            this.label442.Name = "label442";
            this.label442.Size = new System.Drawing.Size(96, 20);
            this.label442.TabIndex = 133;
            this.label442.Text = "label442";
            // 
            // label443
            // 
            this.label443.Location = new System.Drawing.Point(48, 16);
            this.label443.Name = "label443";
            this.label443.Size = new System.Drawing.Size(96, 20);
            this.label443.TabIndex = 134;
            this.label443.Text = "label443";
            // 
            // label444
            // 
            this.label444.Location = new System.Drawing.Point(48, 36);
            this.label444.Name = "label444";
            this.label444.Size = new System.Drawing.Size(96, 20);
            this.label444.TabIndex = 135;
            this.label444.Text = "label444";
            // 
            // label445
            // 
            this.label445.Location = new System.Drawing.Point(148, 56);
            this.label445.Name = "label445";
            this.label445.Size = new System.Drawing.Size(96, 20);
            this.label445.TabIndex = 136;
            this.label445.Text = "label445";
            // 
            // label446
            // 
            this.label446.Location = new System.Drawing.Point(148, 16);
            this.label446.Name = "label446";
            this.label446.Size = new System.Drawing.Size(96, 20);
            this.label446.TabIndex = 137;
            this.label446.Text = "label446";
            // 
            // label447
            // 
            this.label447.Location = new System.Drawing.Point(148, 36);
            this.label447.Name = "label447";
            this.label447.Size = new System.Drawing.Size(96, 20);
            this.label447.TabIndex = 138;
            this.label447.Text = "label447";
            // 
            // label448
            // 
            this.label448.Location = new System.Drawing.Point(248, 16);
            this.label448.Name = "label448";
            this.label448.Size = new System.Drawing.Size(96, 20);
            this.label448.TabIndex = 139;
            this.label448.Text = "label448";
            // 
            // label449
            // 
            this.label449.Location = new System.Drawing.Point(248, 36);
            this.label449.Name = "label449";
            this.label449.Size = new System.Drawing.Size(96, 20);
            this.label449.TabIndex = 140;
            this.label449.Text = "label449";
            // 
            // label450
            // 
            this.label450.Location = new System.Drawing.Point(298, 206);
            this.label450.Name = "label450";
            this.label450.Size = new System.Drawing.Size(96, 20);
            this.label450.TabIndex = 141;
            this.label450.Text = "label450";
            // 
            // label451
            // 
            this.label451.Location = new System.Drawing.Point(298, 186);
            this.label451.Name = "label451";
            this.label451.Size = new System.Drawing.Size(96, 20);
            this.label451.TabIndex = 142;
            this.label451.Text = "label451";
            // 
            // label452
            // 
            this.label452.Location = new System.Drawing.Point(298, 146);
            this.label452.Name = "label452";
            this.label452.Size = new System.Drawing.Size(96, 20);
            this.label452.TabIndex = 143;
            this.label452.Text = "label452";
            // 
            // label453
            // 
            this.label453.Location = new System.Drawing.Point(298, 166);
            this.label453.Name = "label453";
            this.label453.Size = new System.Drawing.Size(96, 20);
            this.label453.TabIndex = 144;
            this.label453.Text = "label453";
            // 
            // label454
            // 
            this.label454.Location = new System.Drawing.Point(298, 126);
            this.label454.Name = "label454";
            this.label454.Size = new System.Drawing.Size(96, 20);
            this.label454.TabIndex = 145;
            this.label454.Text = "label454";
            // 
            // label455
            // 
            this.label455.Location = new System.Drawing.Point(198, 206);
            this.label455.Name = "label455";
            this.label455.Size = new System.Drawing.Size(96, 20);
            this.label455.TabIndex = 146;
            this.label455.Text = "label455";
            // 
            // label456
            // 
            this.label456.Location = new System.Drawing.Point(198, 186);
            this.label456.Name = "label456";
            this.label456.Size = new System.Drawing.Size(96, 20);
            this.label456.TabIndex = 147;
            this.label456.Text = "label456";
            // 
            // label457
            // 
            this.label457.Location = new System.Drawing.Point(198, 146);
            this.label457.Name = "label457";
            this.label457.Size = new System.Drawing.Size(96, 20);
            this.label457.TabIndex = 148;
            this.label457.Text = "label457";
            // 
            // label458
            // 
            this.label458.Location = new System.Drawing.Point(520, 126);
            this.label458.Name = "label458";
            this.label458.Size = new System.Drawing.Size(140, 20);
            this.label458.TabIndex = 149;
            this.label458.Text = "label458";
            // 
            // label459
            // 
            this.label459.Location = new System.Drawing.Point(198, 166);
            this.label459.Name = "label459";
            this.label459.Size = new System.Drawing.Size(96, 20);
            this.label459.TabIndex = 150;
            this.label459.Text = "label459";
            // 
            // label461
            // 
            this.label461.Location = new System.Drawing.Point(198, 126);
            this.label461.Name = "label461";
            this.label461.Size = new System.Drawing.Size(96, 20);
            this.label461.TabIndex = 151;
            this.label461.Text = "label461";
            // 
            // label462
            // 
            this.label462.Location = new System.Drawing.Point(98, 206);
            this.label462.Name = "label462";
            this.label462.Size = new System.Drawing.Size(96, 20);
            this.label462.TabIndex = 152;
            this.label462.Text = "label462";
            // 
            // label463
            // 
            this.label463.Location = new System.Drawing.Point(98, 186);
            this.label463.Name = "label463";
            this.label463.Size = new System.Drawing.Size(96, 20);
            this.label463.TabIndex = 153;
            this.label463.Text = "label463";
            // 
            // label464
            // 
            this.label464.Location = new System.Drawing.Point(98, 146);
            this.label464.Name = "label464";
            this.label464.Size = new System.Drawing.Size(96, 20);
            this.label464.TabIndex = 154;
            this.label464.Text = "label464";
            // 
            // label465
            // 
            this.label465.Location = new System.Drawing.Point(98, 166);
            this.label465.Name = "label465";
            this.label465.Size = new System.Drawing.Size(96, 20);
            this.label465.TabIndex = 155;
            this.label465.Text = "label465";
            // 
            // label466
            // 
            this.label466.Location = new System.Drawing.Point(98, 126);
            this.label466.Name = "label466";
            this.label466.Size = new System.Drawing.Size(96, 20);
            this.label466.TabIndex = 156;
            this.label466.Text = "label466";
            // 
            // label475
            // 
            this.label475.Location = new System.Drawing.Point(118, 92);
            this.label475.Name = "label475";
            this.label475.Size = new System.Drawing.Size(250, 20);
            this.label475.TabIndex = 157;
            this.label475.Text = "label475";
            // 
            // label476
            // 
            this.label476.Location = new System.Drawing.Point(360, 81);
            this.label476.Name = "label476";
            this.label476.Size = new System.Drawing.Size(140, 20);
            this.label476.TabIndex = 158;
            this.label476.Text = "label476";
            // 
            // label477
            // 
            this.label477.Location = new System.Drawing.Point(360, 39);
            this.label477.Name = "label477";
            this.label477.Size = new System.Drawing.Size(140, 20);
            this.label477.TabIndex = 159;
            this.label477.Text = "label477";
            // 
            // label478
            // 
            this.label478.Location = new System.Drawing.Point(360, 18);
            this.label478.Name = "label478";
            this.label478.Size = new System.Drawing.Size(140, 20);
            this.label478.TabIndex = 160;
            this.label478.Text = "label478";
            // 
            // label479
            // 
            this.label479.Location = new System.Drawing.Point(360, 60);
            this.label479.Name = "label479";
            this.label479.Size = new System.Drawing.Size(140, 20);
            this.label479.TabIndex = 161;
            this.label479.Text = "label479";
            // 
            // label480
            // 
            this.label480.Location = new System.Drawing.Point(108, 60);
            this.label480.Name = "label480";
            this.label480.Size = new System.Drawing.Size(140, 20);
            this.label480.TabIndex = 162;
            this.label480.Text = "label480";
            // 
            // label481
            // 
            this.label481.Location = new System.Drawing.Point(108, 39);
            this.label481.Name = "label481";
            this.label481.Size = new System.Drawing.Size(140, 20);
            this.label481.TabIndex = 163;
            this.label481.Text = "label481";
            // 
            // label482
            // 
            this.label482.Location = new System.Drawing.Point(108, 18);
            this.label482.Name = "label482";
            this.label482.Size = new System.Drawing.Size(140, 20);
            this.label482.TabIndex = 164;
            this.label482.Text = "label482";
            // 
            // label483
            // 
            this.label483.Location = new System.Drawing.Point(108, 81);
            this.label483.Name = "label483";
            this.label483.Size = new System.Drawing.Size(140, 20);
            this.label483.TabIndex = 165;
            this.label483.Text = "label483";
            // 
            // label485
            // 
            this.label485.Location = new System.Drawing.Point(443, 3781);
            this.label485.Name = "label485";
            this.label485.Size = new System.Drawing.Size(140, 20);
            this.label485.TabIndex = 166;
            this.label485.Text = "label485";
            // 
            // label488
            // 
            this.label488.Location = new System.Drawing.Point(589, 3781);
            this.label488.Name = "label488";
            this.label488.Size = new System.Drawing.Size(140, 20);
            this.label488.TabIndex = 167;
            this.label488.Text = "label488";
            // 
            // label492
            // 
            this.label492.Location = new System.Drawing.Point(8, 92);
            this.label492.Name = "label492";
            this.label492.Size = new System.Drawing.Size(110, 20);
            this.label492.TabIndex = 168;
            this.label492.Text = "label492";
            // 
            // label493
            // 
            this.label493.Location = new System.Drawing.Point(5, 3805);
            this.label493.Name = "label493";
            this.label493.Size = new System.Drawing.Size(140, 20);
            this.label493.TabIndex = 169;
            this.label493.Text = "label493";
            // 
            // label494
            // 
            this.label494.Location = new System.Drawing.Point(151, 3805);
            this.label494.Name = "label494";
            this.label494.Size = new System.Drawing.Size(140, 20);
            this.label494.TabIndex = 170;
            this.label494.Text = "label494";
            // 
            // label495
            // 
            this.label495.Location = new System.Drawing.Point(8, 86);
            this.label495.Name = "label495";
            this.label495.Size = new System.Drawing.Size(100, 20);
            this.label495.TabIndex = 171;
            this.label495.Text = "label495";
            // 
            // label496
            // 
            this.label496.Location = new System.Drawing.Point(108, 86);
            this.label496.Name = "label496";
            this.label496.Size = new System.Drawing.Size(320, 20);
            this.label496.TabIndex = 172;
            this.label496.Text = "label496";
            // 
            // label497
            // 
            this.label497.Location = new System.Drawing.Point(8, 64);
            this.label497.Name = "label497";
            this.label497.Size = new System.Drawing.Size(100, 20);
            this.label497.TabIndex = 173;
            this.label497.Text = "label497";
            // 
            // label498
            // 
            this.label498.Location = new System.Drawing.Point(108, 64);
            this.label498.Name = "label498";
            this.label498.Size = new System.Drawing.Size(320, 20);
            this.label498.TabIndex = 174;
            this.label498.Text = "label498";
            // 
            // label499
            // 
            this.label499.Location = new System.Drawing.Point(8, 20);
            this.label499.Name = "label499";
            this.label499.Size = new System.Drawing.Size(100, 20);
            this.label499.TabIndex = 175;
            this.label499.Text = "label499";
            // 
            // label500
            // 
            this.label500.Location = new System.Drawing.Point(8, 42);
            this.label500.Name = "label500";
            this.label500.Size = new System.Drawing.Size(100, 20);
            this.label500.TabIndex = 176;
            this.label500.Text = "label500";
            // 
            // label501
            // 
            this.label501.Location = new System.Drawing.Point(8, 108);
            this.label501.Name = "label501";
            this.label501.Size = new System.Drawing.Size(100, 20);
            this.label501.TabIndex = 177;
            this.label501.Text = "label501";
            // 
            // label502
            // 
            this.label502.Location = new System.Drawing.Point(108, 20);
            this.label502.Name = "label502";
            this.label502.Size = new System.Drawing.Size(320, 20);
            this.label502.TabIndex = 178;
            this.label502.Text = "label502";
            // 
            // label503
            // 
            this.label503.Location = new System.Drawing.Point(108, 42);
            this.label503.Name = "label503";
            this.label503.Size = new System.Drawing.Size(320, 20);
            this.label503.TabIndex = 179;
            this.label503.Text = "label503";
            // 
            // label504
            // 
            this.label504.Location = new System.Drawing.Point(108, 108);
            this.label504.Name = "label504";
            this.label504.Size = new System.Drawing.Size(320, 20);
            this.label504.TabIndex = 180;
            this.label504.Text = "label504";
            // 
            // label505
            // 
            this.label505.Location = new System.Drawing.Point(248, 76);
            this.label505.Name = "label505";
            this.label505.Size = new System.Drawing.Size(96, 20);
            this.label505.TabIndex = 181;
            this.label505.Text = "label505";
            // 
            // label506
            // 
            this.label506.Location = new System.Drawing.Point(248, 56);
            this.label506.Name = "label506";
            this.label506.Size = new System.Drawing.Size(96, 20);
            this.label506.TabIndex = 182;
            this.label506.Text = "label506";
            // 
            // label507
            // 
            this.label507.Location = new System.Drawing.Point(248, 36);
            this.label507.Name = "label507";
            this.label507.Size = new System.Drawing.Size(96, 20);
            this.label507.TabIndex = 183;
            this.label507.Text = "label507";
            // 
            // label508
            // 
            this.label508.Location = new System.Drawing.Point(138, 98);
            this.label508.Name = "label508";
            this.label508.Size = new System.Drawing.Size(120, 20);
            this.label508.TabIndex = 184;
            this.label508.Text = "label508";
            // 
            // label509
            // 
            this.label509.Location = new System.Drawing.Point(248, 16);
            this.label509.Name = "label509";
            this.label509.Size = new System.Drawing.Size(96, 20);
            this.label509.TabIndex = 185;
            this.label509.Text = "label509";
            // 
            // label510
            // 
            this.label510.Location = new System.Drawing.Point(8, 98);
            this.label510.Name = "label510";
            this.label510.Size = new System.Drawing.Size(130, 20);
            this.label510.TabIndex = 186;
            this.label510.Text = "label510";
            // 
            // label511
            // 
            this.label511.Location = new System.Drawing.Point(148, 76);
            this.label511.Name = "label511";
            this.label511.Size = new System.Drawing.Size(96, 20);
            this.label511.TabIndex = 187;
            this.label511.Text = "label511";
            // 
            // label512
            // 
            this.label512.Location = new System.Drawing.Point(48, 76);
            this.label512.Name = "label512";
            this.label512.Size = new System.Drawing.Size(96, 20);
            this.label512.TabIndex = 188;
            this.label512.Text = "label512";
            // 
            // label513
            // 
            this.label513.Location = new System.Drawing.Point(148, 56);
            this.label513.Name = "label513";
            this.label513.Size = new System.Drawing.Size(96, 20);
            this.label513.TabIndex = 189;
            this.label513.Text = "label513";
            // 
            // label514
            // 
            this.label514.Location = new System.Drawing.Point(48, 56);
            this.label514.Name = "label514";
            this.label514.Size = new System.Drawing.Size(96, 20);
            this.label514.TabIndex = 190;
            this.label514.Text = "label514";
            // 
            // label518
            // 
            this.label518.Location = new System.Drawing.Point(48, 16);
            this.label518.Name = "label518";
            this.label518.Size = new System.Drawing.Size(96, 20);
            this.label518.TabIndex = 191;
            this.label518.Text = "label518";
            // 
            // label519
            // 
            this.label519.Location = new System.Drawing.Point(148, 16);
            this.label519.Name = "label519";
            this.label519.Size = new System.Drawing.Size(96, 20);
            this.label519.TabIndex = 192;
            this.label519.Text = "label519";
            // 
            // label520
            // 
            this.label520.Location = new System.Drawing.Point(48, 36);
            this.label520.Name = "label520";
            this.label520.Size = new System.Drawing.Size(96, 20);
            this.label520.TabIndex = 193;
            this.label520.Text = "label520";
            // 
            // label521
            // 
            this.label521.Location = new System.Drawing.Point(148, 36);
            this.label521.Name = "label521";
            this.label521.Size = new System.Drawing.Size(96, 20);
            this.label521.TabIndex = 194;
            this.label521.Text = "label521";
            // 
            // label522
            // 
            this.label522.Location = new System.Drawing.Point(612, 39);
            this.label522.Name = "label522";
            this.label522.Size = new System.Drawing.Size(140, 20);
            this.label522.TabIndex = 195;
            this.label522.Text = "";
            // 
            // label523
            // 
            this.label523.Location = new System.Drawing.Point(612, 18);
            this.label523.Name = "label523";
            this.label523.Size = new System.Drawing.Size(140, 20);
            this.label523.TabIndex = 196;
            this.label523.Text = "";
            // 
            // label524
            // 
            this.label524.Location = new System.Drawing.Point(589, 3901);
            this.label524.Name = "label524";
            this.label524.Size = new System.Drawing.Size(140, 20);
            this.label524.TabIndex = 197;
            this.label524.Text = "label524";
            // 
            // label525
            // 
            this.label525.Location = new System.Drawing.Point(735, 3901);
            this.label525.Name = "label525";
            this.label525.Size = new System.Drawing.Size(140, 20);
            this.label525.TabIndex = 198;
            this.label525.Text = "label525";
            // 
            // label526
            // 
            this.label526.Location = new System.Drawing.Point(5, 3925);
            this.label526.Name = "label526";
            this.label526.Size = new System.Drawing.Size(140, 20);
            this.label526.TabIndex = 199;
            this.label526.Text = "label526";
            // 
            // label527
            // 
            this.label527.Location = new System.Drawing.Point(151, 3925);
            this.label527.Name = "label527";
            this.label527.Size = new System.Drawing.Size(140, 20);
            this.label527.TabIndex = 200;
            this.label527.Text = "label527";
            // 
            // label528
            // 
            this.label528.Location = new System.Drawing.Point(297, 3925);
            this.label528.Name = "label528";
            this.label528.Size = new System.Drawing.Size(140, 20);
            this.label528.TabIndex = 201;
            this.label528.Text = "label528";
            // 
            // label529
            // 
            this.label529.Location = new System.Drawing.Point(443, 3925);
            this.label529.Name = "label529";
            this.label529.Size = new System.Drawing.Size(140, 20);
            this.label529.TabIndex = 202;
            this.label529.Text = "label529";
            // 
            // label530
            // 
            this.label530.Location = new System.Drawing.Point(589, 3925);
            this.label530.Name = "label530";
            this.label530.Size = new System.Drawing.Size(140, 20);
            this.label530.TabIndex = 203;
            this.label530.Text = "label530";
            // 
            // label531
            // 
            this.label531.Location = new System.Drawing.Point(735, 3925);
            this.label531.Name = "label531";
            this.label531.Size = new System.Drawing.Size(140, 20);
            this.label531.TabIndex = 204;
            this.label531.Text = "label531";
            // 
            // label532
            // 
            this.label532.Location = new System.Drawing.Point(420, 166);
            this.label532.Name = "label532";
            this.label532.Size = new System.Drawing.Size(66, 20);
            this.label532.TabIndex = 205;
            this.label532.Text = "";
            // 
            // label533
            // 
            this.label533.Location = new System.Drawing.Point(488, 166);
            this.label533.Name = "label533";
            this.label533.Size = new System.Drawing.Size(66, 20);
            this.label533.TabIndex = 206;
            this.label533.Text = "";
            // 
            // label534
            // 
            this.label534.Location = new System.Drawing.Point(556, 166);
            this.label534.Name = "label534";
            this.label534.Size = new System.Drawing.Size(66, 20);
            this.label534.TabIndex = 207;
            this.label534.Text = "";
            // 
            // label535
            // 
            this.label535.Location = new System.Drawing.Point(624, 166);
            this.label535.Name = "label535";
            this.label535.Size = new System.Drawing.Size(66, 20);
            this.label535.TabIndex = 208;
            this.label535.Text = "";
            // 
            // label536
            // 
            this.label536.Location = new System.Drawing.Point(692, 166);
            this.label536.Name = "label536";
            this.label536.Size = new System.Drawing.Size(66, 20);
            this.label536.TabIndex = 209;
            this.label536.Text = "";
            // 
            // label537
            // 
            this.label537.Location = new System.Drawing.Point(420, 186);
            this.label537.Name = "label537";
            this.label537.Size = new System.Drawing.Size(66, 20);
            this.label537.TabIndex = 210;
            this.label537.Text = "";
            // 
            // label538
            // 
            this.label538.Location = new System.Drawing.Point(488, 186);
            this.label538.Name = "label538";
            this.label538.Size = new System.Drawing.Size(66, 20);
            this.label538.TabIndex = 211;
            this.label538.Text = "";
            // 
            // label539
            // 
            this.label539.Location = new System.Drawing.Point(556, 186);
            this.label539.Name = "label539";
            this.label539.Size = new System.Drawing.Size(66, 20);
            this.label539.TabIndex = 212;
            this.label539.Text = "";
            // 
            // label540
            // 
            this.label540.Location = new System.Drawing.Point(512, 39);
            this.label540.Name = "label540";
            this.label540.Size = new System.Drawing.Size(100, 20);
            this.label540.TabIndex = 213;
            this.label540.Text = "label540";
            // 
            // label541
            // 
            this.label541.Location = new System.Drawing.Point(512, 18);
            this.label541.Name = "label541";
            this.label541.Size = new System.Drawing.Size(100, 20);
            this.label541.TabIndex = 214;
            this.label541.Text = "label541";
            // 
            // label542
            // 
            this.label542.Location = new System.Drawing.Point(512, 81);
            this.label542.Name = "label542";
            this.label542.Size = new System.Drawing.Size(100, 20);
            this.label542.TabIndex = 215;
            this.label542.Text = "label542";
            // 
            // label543
            // 
            this.label543.Location = new System.Drawing.Point(512, 60);
            this.label543.Name = "label543";
            this.label543.Size = new System.Drawing.Size(100, 20);
            this.label543.TabIndex = 216;
            this.label543.Text = "label543";
            // 
            // label544
            // 
            this.label544.Location = new System.Drawing.Point(5, 3997);
            this.label544.Name = "label544";
            this.label544.Size = new System.Drawing.Size(140, 20);
            this.label544.TabIndex = 217;
            this.label544.Text = "label544";
            // 
            // label545
            // 
            this.label545.Location = new System.Drawing.Point(151, 3997);
            this.label545.Name = "label545";
            this.label545.Size = new System.Drawing.Size(140, 20);
            this.label545.TabIndex = 218;
            this.label545.Text = "label545";
            // 
            // label546
            // 
            this.label546.Location = new System.Drawing.Point(297, 3997);
            this.label546.Name = "label546";
            this.label546.Size = new System.Drawing.Size(140, 20);
            this.label546.TabIndex = 219;
            this.label546.Text = "label546";
            // 
            // label547
            // 
            this.label547.Location = new System.Drawing.Point(443, 3997);
            this.label547.Name = "label547";
            this.label547.Size = new System.Drawing.Size(140, 20);
            this.label547.TabIndex = 220;
            this.label547.Text = "label547";
            // 
            // label548
            // 
            this.label548.Location = new System.Drawing.Point(589, 3997);
            this.label548.Name = "label548";
            this.label548.Size = new System.Drawing.Size(140, 20);
            this.label548.TabIndex = 221;
            this.label548.Text = "label548";
            // 
            // label549
            // 
            this.label549.Location = new System.Drawing.Point(735, 3997);
            this.label549.Name = "label549";
            this.label549.Size = new System.Drawing.Size(140, 20);
            this.label549.TabIndex = 222;
            this.label549.Text = "label549";
            // 
            // label550
            // 
            this.label550.Location = new System.Drawing.Point(5, 4021);
            this.label550.Name = "label550";
            this.label550.Size = new System.Drawing.Size(140, 20);
            this.label550.TabIndex = 223;
            this.label550.Text = "label550";
            // 
            // label551
            // 
            this.label551.Location = new System.Drawing.Point(460, 22);
            this.label551.Name = "label551";
            this.label551.Size = new System.Drawing.Size(200, 20);
            this.label551.TabIndex = 224;
            this.label551.Text = "";
            // 
            // label555
            // 
            this.label555.Location = new System.Drawing.Point(138, 136);
            this.label555.Name = "label555";
            this.label555.Size = new System.Drawing.Size(120, 20);
            this.label555.TabIndex = 225;
            this.label555.Text = "label555";
            // 
            // label556
            // 
            this.label556.Location = new System.Drawing.Point(138, 155);
            this.label556.Name = "label556";
            this.label556.Size = new System.Drawing.Size(120, 20);
            this.label556.TabIndex = 226;
            this.label556.Text = "label556";
            // 
            // label557
            // 
            this.label557.Location = new System.Drawing.Point(118, 16);
            this.label557.Name = "label557";
            this.label557.Size = new System.Drawing.Size(250, 20);
            this.label557.TabIndex = 227;
            this.label557.Text = "label557";
            // 
            // label558
            // 
            this.label558.Location = new System.Drawing.Point(118, 35);
            this.label558.Name = "label558";
            this.label558.Size = new System.Drawing.Size(250, 20);
            this.label558.TabIndex = 228;
            this.label558.Text = "label558";
            // 
            // label559
            // 
            this.label559.Location = new System.Drawing.Point(118, 54);
            this.label559.Name = "label559";
            this.label559.Size = new System.Drawing.Size(250, 20);
            this.label559.TabIndex = 229;
            this.label559.Text = "label559";
            // 
            // label560
            // 
            this.label560.Location = new System.Drawing.Point(118, 73);
            this.label560.Name = "label560";
            this.label560.Size = new System.Drawing.Size(250, 20);
            this.label560.TabIndex = 230;
            this.label560.Text = "label560";
            // 
            // label561
            // 
            this.label561.Location = new System.Drawing.Point(8, 16);
            this.label561.Name = "label561";
            this.label561.Size = new System.Drawing.Size(110, 20);
            this.label561.TabIndex = 231;
            this.label561.Text = "label561";
            // 
            // label562
            // 
            this.label562.Location = new System.Drawing.Point(8, 54);
            this.label562.Name = "label562";
            this.label562.Size = new System.Drawing.Size(110, 20);
            this.label562.TabIndex = 232;
            this.label562.Text = "label562";
            // 
            // label563
            // 
            this.label563.Location = new System.Drawing.Point(8, 35);
            this.label563.Name = "label563";
            this.label563.Size = new System.Drawing.Size(110, 20);
            this.label563.TabIndex = 233;
            this.label563.Text = "label563";
            // 
            // label564
            // 
            this.label564.Location = new System.Drawing.Point(8, 73);
            this.label564.Name = "label564";
            this.label564.Size = new System.Drawing.Size(110, 20);
            this.label564.TabIndex = 234;
            this.label564.Text = "label564";
            // 
            // label566
            // 
            this.label566.Location = new System.Drawing.Point(8, 136);
            this.label566.Name = "label566";
            this.label566.Size = new System.Drawing.Size(130, 20);
            this.label566.TabIndex = 235;
            this.label566.Text = "label566";
            // 
            // label567
            // 
            this.label567.Location = new System.Drawing.Point(8, 130);
            this.label567.Name = "label567";
            this.label567.Size = new System.Drawing.Size(100, 20);
            this.label567.TabIndex = 236;
            this.label567.Text = "label567";
            // 
            // label568
            // 
            this.label568.Location = new System.Drawing.Point(108, 130);
            this.label568.Name = "label568";
            this.label568.Size = new System.Drawing.Size(320, 20);
            this.label568.TabIndex = 237;
            this.label568.Text = "label568";
            // 
            // label569
            // 
            this.label569.Location = new System.Drawing.Point(8, 111);
            this.label569.Name = "label569";
            this.label569.Size = new System.Drawing.Size(110, 20);
            this.label569.TabIndex = 238;
            this.label569.Text = "label569";
            // 
            // label570
            // 
            this.label570.Location = new System.Drawing.Point(8, 130);
            this.label570.Name = "label570";
            this.label570.Size = new System.Drawing.Size(110, 20);
            this.label570.TabIndex = 239;
            this.label570.Text = "label570";
            // 
            // label571
            // 
            this.label571.Location = new System.Drawing.Point(118, 111);
            this.label571.Name = "label571";
            this.label571.Size = new System.Drawing.Size(250, 20);
            this.label571.TabIndex = 240;
            this.label571.Text = "label571";
            // 
            // label572
            // 
            this.label572.Location = new System.Drawing.Point(118, 130);
            this.label572.Name = "label572";
            this.label572.Size = new System.Drawing.Size(250, 20);
            this.label572.TabIndex = 241;
            this.label572.Text = "label572";
            // 
            // label573
            // 
            this.label573.Location = new System.Drawing.Point(8, 117);
            this.label573.Name = "label573";
            this.label573.Size = new System.Drawing.Size(130, 20);
            this.label573.TabIndex = 242;
            this.label573.Text = "label573";
            // 
            // label666
            // 
            this.label666.Location = new System.Drawing.Point(10, 74);
            this.label666.Name = "label666";
            this.label666.Size = new System.Drawing.Size(110, 20);
            this.label666.TabIndex = 243;
            this.label666.Text = "label666";
            // 
            // label681
            // 
            this.label681.Location = new System.Drawing.Point(443, 4093);
            this.label681.Name = "label681";
            this.label681.Size = new System.Drawing.Size(140, 20);
            this.label681.TabIndex = 244;
            this.label681.Text = "label681";
            // 
            // label682
            // 
            this.label682.Location = new System.Drawing.Point(617, 118);
            this.label682.Name = "label682";
            this.label682.Size = new System.Drawing.Size(60, 17);
            this.label682.TabIndex = 245;
            this.label682.Text = "label682";
            // 
            // label683
            // 
            this.label683.Location = new System.Drawing.Point(677, 261);
            this.label683.Name = "label683";
            this.label683.Size = new System.Drawing.Size(60, 17);
            this.label683.TabIndex = 246;
            this.label683.Text = "label683";
            // 
            // labelBMSan1
            // 
            this.labelBMSan1.Location = new System.Drawing.Point(5, 4117);
            this.labelBMSan1.Name = "labelBMSan1";
            this.labelBMSan1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSan1.TabIndex = 247;
            this.labelBMSan1.Text = "labelBMSan1";
            // 
            // labelBMSat1
            // 
            this.labelBMSat1.Location = new System.Drawing.Point(151, 4117);
            this.labelBMSat1.Name = "labelBMSat1";
            this.labelBMSat1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSat1.TabIndex = 248;
            this.labelBMSat1.Text = "labelBMSat1";
            // 
            // labelBMSdccur1
            // 
            this.labelBMSdccur1.Location = new System.Drawing.Point(297, 4117);
            this.labelBMSdccur1.Name = "labelBMSdccur1";
            this.labelBMSdccur1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSdccur1.TabIndex = 249;
            this.labelBMSdccur1.Text = "labelBMSdccur1";
            // 
            // labelBMSdcsoc1
            // 
            this.labelBMSdcsoc1.Location = new System.Drawing.Point(443, 4117);
            this.labelBMSdcsoc1.Name = "labelBMSdcsoc1";
            this.labelBMSdcsoc1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSdcsoc1.TabIndex = 250;
            this.labelBMSdcsoc1.Text = "labelBMSdcsoc1";
            // 
            // labelBMSdcsoh1
            // 
            this.labelBMSdcsoh1.Location = new System.Drawing.Point(589, 4117);
            this.labelBMSdcsoh1.Name = "labelBMSdcsoh1";
            this.labelBMSdcsoh1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSdcsoh1.TabIndex = 251;
            this.labelBMSdcsoh1.Text = "labelBMSdcsoh1";
            // 
            // labelBMSdcvol1
            // 
            this.labelBMSdcvol1.Location = new System.Drawing.Point(735, 4117);
            this.labelBMSdcvol1.Name = "labelBMSdcvol1";
            this.labelBMSdcvol1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSdcvol1.TabIndex = 252;
            this.labelBMSdcvol1.Text = "labelBMSdcvol1";
            // 
            // labelBMSpackCur1
            // 
            this.labelBMSpackCur1.Location = new System.Drawing.Point(5, 4141);
            this.labelBMSpackCur1.Name = "labelBMSpackCur1";
            this.labelBMSpackCur1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSpackCur1.TabIndex = 253;
            this.labelBMSpackCur1.Text = "labelBMSpackCur1";
            // 
            // labelBMSpackDsoc1
            // 
            this.labelBMSpackDsoc1.Location = new System.Drawing.Point(151, 4141);
            this.labelBMSpackDsoc1.Name = "labelBMSpackDsoc1";
            this.labelBMSpackDsoc1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSpackDsoc1.TabIndex = 254;
            this.labelBMSpackDsoc1.Text = "labelBMSpackDsoc1";
            // 
            // labelBMSpackSoc1
            // 
            this.labelBMSpackSoc1.Location = new System.Drawing.Point(297, 4141);
            this.labelBMSpackSoc1.Name = "labelBMSpackSoc1";
            this.labelBMSpackSoc1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSpackSoc1.TabIndex = 255;
            this.labelBMSpackSoc1.Text = "labelBMSpackSoc1";
            // 
            // labelBMSpackSoh1
            // 
            this.labelBMSpackSoh1.Location = new System.Drawing.Point(443, 4141);
            this.labelBMSpackSoh1.Name = "labelBMSpackSoh1";
            this.labelBMSpackSoh1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSpackSoh1.TabIndex = 256;
            this.labelBMSpackSoh1.Text = "labelBMSpackSoh1";
            // 
            // labelBMSpackVol1
            // 
            this.labelBMSpackVol1.Location = new System.Drawing.Point(589, 4141);
            this.labelBMSpackVol1.Name = "labelBMSpackVol1";
            this.labelBMSpackVol1.Size = new System.Drawing.Size(140, 20);
            this.labelBMSpackVol1.TabIndex = 257;
            this.labelBMSpackVol1.Text = "labelBMSpackVol1";
            // 
            // labelSTSCurr
            // 
            this.labelSTSCurr.Location = new System.Drawing.Point(735, 4141);
            this.labelSTSCurr.Name = "labelSTSCurr";
            this.labelSTSCurr.Size = new System.Drawing.Size(140, 20);
            this.labelSTSCurr.TabIndex = 258;
            this.labelSTSCurr.Text = "labelSTSCurr";
            // 
            // labelTop
            // 
            this.labelTop.Location = new System.Drawing.Point(677, 37);
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size(60, 17);
            this.labelTop.TabIndex = 259;
            this.labelTop.Text = "labelTop";
            // 
            // label_ACChargeEnable
            // 
            this.label_ACChargeEnable.Location = new System.Drawing.Point(151, 4165);
            this.label_ACChargeEnable.Name = "label_ACChargeEnable";
            this.label_ACChargeEnable.Size = new System.Drawing.Size(140, 20);
            this.label_ACChargeEnable.TabIndex = 260;
            this.label_ACChargeEnable.Text = "label_ACChargeEnable";
            // 
            // label_AtsVersionT
            // 
            this.label_AtsVersionT.Location = new System.Drawing.Point(8, 152);
            this.label_AtsVersionT.Name = "label_AtsVersionT";
            this.label_AtsVersionT.Size = new System.Drawing.Size(100, 20);
            this.label_AtsVersionT.TabIndex = 261;
            this.label_AtsVersionT.Text = "label_AtsVersionT";
            // 
            // label_ReActPower
            // 
            this.label_ReActPower.Location = new System.Drawing.Point(443, 4165);
            this.label_ReActPower.Name = "label_ReActPower";
            this.label_ReActPower.Size = new System.Drawing.Size(140, 20);
            this.label_ReActPower.TabIndex = 262;
            this.label_ReActPower.Text = "label_ReActPower";
            // 
            // label_STSVolt
            // 
            this.label_STSVolt.Location = new System.Drawing.Point(589, 4165);
            this.label_STSVolt.Name = "label_STSVolt";
            this.label_STSVolt.Size = new System.Drawing.Size(140, 20);
            this.label_STSVolt.TabIndex = 263;
            this.label_STSVolt.Text = "label_STSVolt";
            // 
            // label_dspSoftDebugVersionTitle
            // 
            this.label_dspSoftDebugVersionTitle.Location = new System.Drawing.Point(735, 4165);
            this.label_dspSoftDebugVersionTitle.Name = "label_dspSoftDebugVersionTitle";
            this.label_dspSoftDebugVersionTitle.Size = new System.Drawing.Size(140, 20);
            this.label_dspSoftDebugVersionTitle.TabIndex = 264;
            this.label_dspSoftDebugVersionTitle.Text = "label_dspSoftDebugVersionTitle";
            // 
            // labelright
            // 
            this.labelright.Location = new System.Drawing.Point(737, 118);
            this.labelright.Name = "labelright";
            this.labelright.Size = new System.Drawing.Size(60, 17);
            this.labelright.TabIndex = 265;
            this.labelright.Text = "labelright";
            // 
            // lb_ATSVersion
            // 
            this.lb_ATSVersion.Location = new System.Drawing.Point(108, 152);
            this.lb_ATSVersion.Name = "lb_ATSVersion";
            this.lb_ATSVersion.Size = new System.Drawing.Size(320, 20);
            this.lb_ATSVersion.TabIndex = 266;
            this.lb_ATSVersion.Text = "lb_ATSVersion";
            // 
            // lb_PF
            // 
            this.lb_PF.Location = new System.Drawing.Point(297, 4189);
            this.lb_PF.Name = "lb_PF";
            this.lb_PF.Size = new System.Drawing.Size(140, 20);
            this.lb_PF.TabIndex = 267;
            this.lb_PF.Text = "lb_PF";
            // 
            // lb_SPHDebugResult
            // 
            this.lb_SPHDebugResult.Location = new System.Drawing.Point(265, 552);
            this.lb_SPHDebugResult.Name = "lb_SPHDebugResult";
            this.lb_SPHDebugResult.Size = new System.Drawing.Size(250, 20);
            this.lb_SPHDebugResult.TabIndex = 268;
            this.lb_SPHDebugResult.Text = "";
            // 
            // lb_hz
            // 
            this.lb_hz.Location = new System.Drawing.Point(589, 4189);
            this.lb_hz.Name = "lb_hz";
            this.lb_hz.Size = new System.Drawing.Size(140, 20);
            this.lb_hz.TabIndex = 269;
            this.lb_hz.Text = "lb_hz";
            // 
            // lb_load
            // 
            this.lb_load.Location = new System.Drawing.Point(735, 4189);
            this.lb_load.Name = "lb_load";
            this.lb_load.Size = new System.Drawing.Size(140, 20);
            this.lb_load.TabIndex = 270;
            this.lb_load.Text = "lb_load";
            // 
            // lb_output
            // 
            this.lb_output.Location = new System.Drawing.Point(5, 4213);
            this.lb_output.Name = "lb_output";
            this.lb_output.Size = new System.Drawing.Size(140, 20);
            this.lb_output.TabIndex = 271;
            this.lb_output.Text = "lb_output";
            // 
            // lb_rs
            // 
            this.lb_rs.Location = new System.Drawing.Point(151, 4213);
            this.lb_rs.Name = "lb_rs";
            this.lb_rs.Size = new System.Drawing.Size(140, 20);
            this.lb_rs.TabIndex = 272;
            this.lb_rs.Text = "lb_rs";
            // 
            // lb_rt
            // 
            this.lb_rt.Location = new System.Drawing.Point(297, 4213);
            this.lb_rt.Name = "lb_rt";
            this.lb_rt.Size = new System.Drawing.Size(140, 20);
            this.lb_rt.TabIndex = 273;
            this.lb_rt.Text = "lb_rt";
            // 
            // lb_rv
            // 
            this.lb_rv.Location = new System.Drawing.Point(443, 4213);
            this.lb_rv.Name = "lb_rv";
            this.lb_rv.Size = new System.Drawing.Size(140, 20);
            this.lb_rv.TabIndex = 274;
            this.lb_rv.Text = "lb_rv";
            // 
            // lb_statusHead
            // 
            this.lb_statusHead.Location = new System.Drawing.Point(589, 4213);
            this.lb_statusHead.Name = "lb_statusHead";
            this.lb_statusHead.Size = new System.Drawing.Size(140, 20);
            this.lb_statusHead.TabIndex = 275;
            this.lb_statusHead.Text = "lb_statusHead";
            // 
            // panel21
            // 
            this.panel21.Controls.Add(this.BtnReadDeviceInfo);
            this.panel21.Controls.Add(this.label9);
            this.panel21.Controls.Add(this.label59);
            this.panel21.Controls.Add(this.label11);
            this.panel21.Controls.Add(this.label60);
            this.panel21.Controls.Add(this.label12);
            this.panel21.Controls.Add(this.label61);
            this.panel21.Controls.Add(this.label10);
            this.panel21.Controls.Add(this.label62);
            this.panel21.Controls.Add(this.label13);
            this.panel21.Controls.Add(this.label63);
            this.panel21.Controls.Add(this.panelSwitchINV);
            this.panel21.Controls.Add(this.Label_outPutDeviceFrm);
            this.panel21.Controls.Add(this.panel_SetAddr);
            this.panel21.Controls.Add(this.tableLayoutPanel_interval);
            this.panel21.Location = new System.Drawing.Point(5, 4237);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(300, 200);
            this.panel21.TabIndex = 276;
            // 
            // panel_ModualInfo
            // 
            this.panel_ModualInfo.Location = new System.Drawing.Point(311, 4237);
            this.panel_ModualInfo.Name = "panel_ModualInfo";
            this.panel_ModualInfo.Size = new System.Drawing.Size(300, 200);
            this.panel_ModualInfo.TabIndex = 277;
            // 
            // panel_sph_pv3
            // 
            this.panel_sph_pv3.Location = new System.Drawing.Point(5, 4441);
            this.panel_sph_pv3.Name = "panel_sph_pv3";
            this.panel_sph_pv3.Size = new System.Drawing.Size(300, 200);
            this.panel_sph_pv3.TabIndex = 278;
            // 
            // pl_ComboboxSlave
            // 
            this.pl_ComboboxSlave.Location = new System.Drawing.Point(311, 4441);
            this.pl_ComboboxSlave.Name = "pl_ComboboxSlave";
            this.pl_ComboboxSlave.Size = new System.Drawing.Size(300, 200);
            this.pl_ComboboxSlave.TabIndex = 279;
            // 
            // pl_pv1
            // 
            this.pl_pv1.Location = new System.Drawing.Point(5, 4645);
            this.pl_pv1.Name = "pl_pv1";
            this.pl_pv1.Size = new System.Drawing.Size(300, 200);
            this.pl_pv1.TabIndex = 280;
            // 
            // pl_pv2
            // 
            this.pl_pv2.Location = new System.Drawing.Point(311, 4645);
            this.pl_pv2.Name = "pl_pv2";
            this.pl_pv2.Size = new System.Drawing.Size(300, 200);
            this.pl_pv2.TabIndex = 281;
            // 
            // plflow
            // 
            this.plflow.Location = new System.Drawing.Point(5, 5);
            this.plflow.Name = "plflow";
            this.plflow.Size = new System.Drawing.Size(320, 40);
            this.plflow.TabIndex = 282;
            // 
            // tableLayoutPanel24
            // 
            this.tableLayoutPanel24.Location = new System.Drawing.Point(5, 65);
            this.tableLayoutPanel24.Name = "tableLayoutPanel24";
            this.tableLayoutPanel24.Size = new System.Drawing.Size(320, 200);
            this.tableLayoutPanel24.TabIndex = 283;
            // 
            // tableLayoutPanel32
            // 
            this.tableLayoutPanel32.Location = new System.Drawing.Point(5, 5);
            this.tableLayoutPanel32.Name = "tableLayoutPanel32";
            this.tableLayoutPanel32.Size = new System.Drawing.Size(320, 40);
            this.tableLayoutPanel32.TabIndex = 284;
            // 
            // tableLayoutPanel_AC_Outgrid
            // 
            this.tableLayoutPanel_AC_Outgrid.Location = new System.Drawing.Point(311, 5053);
            this.tableLayoutPanel_AC_Outgrid.Name = "tableLayoutPanel_AC_Outgrid";
            this.tableLayoutPanel_AC_Outgrid.Size = new System.Drawing.Size(300, 200);
            this.tableLayoutPanel_AC_Outgrid.TabIndex = 285;
            // 
            // textBox35_sn
            // 
            this.textBox35_sn.Location = new System.Drawing.Point(125, 10);
            this.textBox35_sn.Name = "textBox35_sn";
            this.textBox35_sn.Size = new System.Drawing.Size(260, 21);
            this.textBox35_sn.TabIndex = 286;
            // 
            // textBox68
            // 
            this.textBox68.Location = new System.Drawing.Point(270, 20);
            this.textBox68.Name = "textBox68";
            this.textBox68.Size = new System.Drawing.Size(80, 21);
            this.textBox68.TabIndex = 287;
            // 
            // textBox_mode
            // 
            this.textBox_mode.Location = new System.Drawing.Point(125, 40);
            this.textBox_mode.Name = "textBox_mode";
            this.textBox_mode.Size = new System.Drawing.Size(260, 21);
            this.textBox_mode.TabIndex = 288;
            // 
            // txtOutputVoltageL2_N
            // 
            this.txtOutputVoltageL2_N.Location = new System.Drawing.Point(297, 5257);
            this.txtOutputVoltageL2_N.Name = "txtOutputVoltageL2_N";
            this.txtOutputVoltageL2_N.Size = new System.Drawing.Size(140, 21);
            this.txtOutputVoltageL2_N.TabIndex = 289;
            // 
            // uC_MultiCbbProductSetting
            // 
            this.uC_MultiCbbProductSetting.Location = new System.Drawing.Point(443, 5257);
            this.uC_MultiCbbProductSetting.Name = "uC_MultiCbbProductSetting";
            this.uC_MultiCbbProductSetting.Size = new System.Drawing.Size(140, 24);
            this.uC_MultiCbbProductSetting.TabIndex = 290;
            // 
            // uC_MultiCbb_SPHdebug
            // 
            this.uC_MultiCbb_SPHdebug.Location = new System.Drawing.Point(10, 550);
            this.uC_MultiCbb_SPHdebug.Name = "uC_MultiCbb_SPHdebug";
            this.uC_MultiCbb_SPHdebug.Size = new System.Drawing.Size(140, 24);
            this.uC_MultiCbb_SPHdebug.TabIndex = 291;
            // 
            // uC_SystemInformationSet1
            // 
            this.uC_SystemInformationSet1.Location = new System.Drawing.Point(735, 5257);
            this.uC_SystemInformationSet1.Name = "uC_SystemInformationSet1";
            this.uC_SystemInformationSet1.Size = new System.Drawing.Size(140, 24);
            this.uC_SystemInformationSet1.TabIndex = 292;
            // 
            // Btn_openRecordFileLog
            // 
            this.Btn_openRecordFileLog.Location = new System.Drawing.Point(5, 5285);
            this.Btn_openRecordFileLog.Name = "Btn_openRecordFileLog";
            this.Btn_openRecordFileLog.Size = new System.Drawing.Size(100, 28);
            this.Btn_openRecordFileLog.TabIndex = 293;
            this.Btn_openRecordFileLog.Text = "Btn_openRecordFileLog";
            this.Btn_openRecordFileLog.UseVisualStyleBackColor = true;
            this.Btn_openRecordFileLog.Click += new System.EventHandler(this.Btn_openRecordFileLog_Click);
            // 
            // btn_sphDebugSet
            // 
            this.btn_sphDebugSet.Location = new System.Drawing.Point(160, 546);
            this.btn_sphDebugSet.Name = "btn_sphDebugSet";
            this.btn_sphDebugSet.Size = new System.Drawing.Size(100, 28);
            this.btn_sphDebugSet.TabIndex = 294;
            this.btn_sphDebugSet.Text = "btn_sphDebugSet";
            this.btn_sphDebugSet.UseVisualStyleBackColor = true;
            this.btn_sphDebugSet.Click += new System.EventHandler(this.btn_sphDebugSet_Click);
            // 
            // BtnEventlog
            // 
            this.BtnEventlog.Dock = System.Windows.Forms.DockStyle.Top;
            this.BtnEventlog.Name = "BtnEventlog";
            this.BtnEventlog.Size = new System.Drawing.Size(90, 36);
            this.BtnEventlog.TabIndex = 0;
            this.BtnEventlog.Text = "BtnEventlog";
            this.BtnEventlog.Click += new System.EventHandler(this.BtnEventlog_Click);
            // 
            // Btn_DeviceInfo
            // 
            this.Btn_DeviceInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.Btn_DeviceInfo.Name = "Btn_DeviceInfo";
            this.Btn_DeviceInfo.Size = new System.Drawing.Size(90, 36);
            this.Btn_DeviceInfo.TabIndex = 1;
            this.Btn_DeviceInfo.Text = "Btn_DeviceInfo";
            this.Btn_DeviceInfo.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // Btn_HistoryBattery
            // 
            this.Btn_HistoryBattery.Dock = System.Windows.Forms.DockStyle.Top;
            this.Btn_HistoryBattery.Name = "Btn_HistoryBattery";
            this.Btn_HistoryBattery.Size = new System.Drawing.Size(90, 36);
            this.Btn_HistoryBattery.TabIndex = 2;
            this.Btn_HistoryBattery.Text = "Btn_HistoryBattery";
            this.Btn_HistoryBattery.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // Btn_SetConfig
            // 
            this.Btn_SetConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.Btn_SetConfig.Name = "Btn_SetConfig";
            this.Btn_SetConfig.Size = new System.Drawing.Size(90, 36);
            this.Btn_SetConfig.TabIndex = 3;
            this.Btn_SetConfig.Text = "Btn_SetConfig";
            this.Btn_SetConfig.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // btn_SPHdebug
            // 
            this.btn_SPHdebug.Dock = System.Windows.Forms.DockStyle.Top;
            this.btn_SPHdebug.Name = "btn_SPHdebug";
            this.btn_SPHdebug.Size = new System.Drawing.Size(90, 36);
            this.btn_SPHdebug.TabIndex = 4;
            this.btn_SPHdebug.Text = "btn_SPHdebug";
            // 
            // button55
            // 
            this.button55.Dock = System.Windows.Forms.DockStyle.Top;
            this.button55.Name = "button55";
            this.button55.Size = new System.Drawing.Size(90, 36);
            this.button55.TabIndex = 5;
            this.button55.Text = "button55";
            this.button55.Click += new System.EventHandler(this.button55_Click);
            // 
            // buttonModbusTest
            // 
            this.buttonModbusTest.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonModbusTest.Name = "buttonModbusTest";
            this.buttonModbusTest.Size = new System.Drawing.Size(90, 36);
            this.buttonModbusTest.TabIndex = 6;
            this.buttonModbusTest.Text = "buttonModbusTest";
            this.buttonModbusTest.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // buttonProductSetting
            // 
            this.buttonProductSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonProductSetting.Name = "buttonProductSetting";
            this.buttonProductSetting.Size = new System.Drawing.Size(90, 36);
            this.buttonProductSetting.TabIndex = 7;
            this.buttonProductSetting.Text = "buttonProductSetting";
            this.buttonProductSetting.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // buttonRecord
            // 
            this.buttonRecord.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonRecord.Name = "buttonRecord";
            this.buttonRecord.Size = new System.Drawing.Size(90, 36);
            this.buttonRecord.TabIndex = 8;
            this.buttonRecord.Text = "buttonRecord";
            this.buttonRecord.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // button_AFCI
            // 
            this.button_AFCI.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_AFCI.Name = "button_AFCI";
            this.button_AFCI.Size = new System.Drawing.Size(90, 36);
            this.button_AFCI.TabIndex = 9;
            this.button_AFCI.Text = "button_AFCI";
            this.button_AFCI.Click += new System.EventHandler(this.button63_Click);
            // 
            // button_HistoryData
            // 
            this.button_HistoryData.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_HistoryData.Name = "button_HistoryData";
            this.button_HistoryData.Size = new System.Drawing.Size(90, 36);
            this.button_HistoryData.TabIndex = 10;
            this.button_HistoryData.Text = "button_HistoryData";
            this.button_HistoryData.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // button_ParameterOrder
            // 
            this.button_ParameterOrder.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_ParameterOrder.Name = "button_ParameterOrder";
            this.button_ParameterOrder.Size = new System.Drawing.Size(90, 36);
            this.button_ParameterOrder.TabIndex = 11;
            this.button_ParameterOrder.Text = "button_ParameterOrder";
            this.button_ParameterOrder.Click += new System.EventHandler(this.Btn_Customparam_Click);
            // 
            // button_smartTest
            // 
            this.button_smartTest.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_smartTest.Name = "button_smartTest";
            this.button_smartTest.Size = new System.Drawing.Size(90, 36);
            this.button_smartTest.TabIndex = 12;
            this.button_smartTest.Text = "button_smartTest";
            this.button_smartTest.Click += new System.EventHandler(this.OpenForm2_Click);
            // 
            // button_timeSetting
            // 
            this.button_timeSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.button_timeSetting.Name = "button_timeSetting";
            this.button_timeSetting.Size = new System.Drawing.Size(90, 36);
            this.button_timeSetting.TabIndex = 13;
            this.button_timeSetting.Text = "button_timeSetting";
            this.button_timeSetting.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // buttonautoTest
            // 
            this.buttonautoTest.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonautoTest.Name = "buttonautoTest";
            this.buttonautoTest.Size = new System.Drawing.Size(90, 36);
            this.buttonautoTest.TabIndex = 14;
            this.buttonautoTest.Text = "buttonautoTest";
            this.buttonautoTest.Click += new System.EventHandler(this.LeftMenuBtn_Click);
            // 
            // BtnGetFFT
            // 
            this.BtnGetFFT.Location = new System.Drawing.Point(589, 1);
            this.BtnGetFFT.Name = "BtnGetFFT";
            this.BtnGetFFT.Size = new System.Drawing.Size(100, 28);
            this.BtnGetFFT.TabIndex = 0;
            this.BtnGetFFT.Text = "BtnGetFFT";
            this.BtnGetFFT.UseVisualStyleBackColor = true;
            this.BtnGetFFT.Click += new System.EventHandler(this.BtnGetFFT_Click);
            // 
            // BtnReadDeviceInfo
            // 
            this.BtnReadDeviceInfo.Location = new System.Drawing.Point(5, 5);
            this.BtnReadDeviceInfo.Name = "BtnReadDeviceInfo";
            this.BtnReadDeviceInfo.Size = new System.Drawing.Size(100, 28);
            this.BtnReadDeviceInfo.TabIndex = 1;
            this.BtnReadDeviceInfo.Text = "BtnReadDeviceInfo";
            this.BtnReadDeviceInfo.UseVisualStyleBackColor = true;
            this.BtnReadDeviceInfo.Click += new System.EventHandler(this.BtnReadDeviceInfo_Click);
            // 
            // Label_outPutDeviceFrm
            // 
            this.Label_outPutDeviceFrm.Location = new System.Drawing.Point(245, 10);
            this.Label_outPutDeviceFrm.Name = "Label_outPutDeviceFrm";
            this.Label_outPutDeviceFrm.Size = new System.Drawing.Size(69, 20);
            this.Label_outPutDeviceFrm.TabIndex = 2;
            this.Label_outPutDeviceFrm.Text = "";
            // 
            // button11
            // 
            this.button11.Location = new System.Drawing.Point(410, 3);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(100, 28);
            this.button11.TabIndex = 3;
            this.button11.Text = "button11";
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Click += new System.EventHandler(this.SelectFileName_Click);
            // 
            // button16
            // 
            this.button16.Location = new System.Drawing.Point(469, 5);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(100, 28);
            this.button16.TabIndex = 4;
            this.button16.Text = "button16";
            this.button16.UseVisualStyleBackColor = true;
            // 
            // button19
            // 
            this.button19.Location = new System.Drawing.Point(575, 5);
            this.button19.Name = "button19";
            this.button19.Size = new System.Drawing.Size(100, 28);
            this.button19.TabIndex = 5;
            this.button19.Text = "button19";
            this.button19.UseVisualStyleBackColor = true;
            this.button19.Click += new System.EventHandler(this.button19_Click);
            // 
            // button20
            // 
            this.button20.Location = new System.Drawing.Point(300, 95);
            this.button20.Name = "button20";
            this.button20.Size = new System.Drawing.Size(100, 28);
            this.button20.TabIndex = 6;
            this.button20.Text = "button20";
            this.button20.UseVisualStyleBackColor = true;
            this.button20.Click += new System.EventHandler(this.button20_Click);
            // 
            // button_AutoTestLog
            // 
            this.button_AutoTestLog.Location = new System.Drawing.Point(681, 5);
            this.button_AutoTestLog.Name = "button_AutoTestLog";
            this.button_AutoTestLog.Size = new System.Drawing.Size(100, 28);
            this.button_AutoTestLog.TabIndex = 7;
            this.button_AutoTestLog.Text = "button_AutoTestLog";
            this.button_AutoTestLog.Click += new System.EventHandler(this.button_AutoTestLog_Click);
            this.button_AutoTestLog.UseVisualStyleBackColor = true;
            // 
            // button_NotSetBaud
            // 
            this.button_NotSetBaud.Location = new System.Drawing.Point(5, 40);
            this.button_NotSetBaud.Name = "button_NotSetBaud";
            this.button_NotSetBaud.Size = new System.Drawing.Size(180, 28);
            this.button_NotSetBaud.TabIndex = 8;
            this.button_NotSetBaud.Text = "button_NotSetBaud";
            this.button_NotSetBaud.UseVisualStyleBackColor = true;
            this.button_NotSetBaud.Click += new System.EventHandler(this.button_NOsetBaud_Click);
            // 
            // button_UpdateWithClearSysInfo
            // 
            this.button_UpdateWithClearSysInfo.Location = new System.Drawing.Point(190, 40);
            this.button_UpdateWithClearSysInfo.Name = "button_UpdateWithClearSysInfo";
            this.button_UpdateWithClearSysInfo.Size = new System.Drawing.Size(180, 28);
            this.button_UpdateWithClearSysInfo.TabIndex = 9;
            this.button_UpdateWithClearSysInfo.Text = "button_UpdateWithClearSysInfo";
            this.button_UpdateWithClearSysInfo.UseVisualStyleBackColor = true;
            this.button_UpdateWithClearSysInfo.Click += new System.EventHandler(this.button_UpdateWithClearSysInfo_Click);
            // 
            // buttonhh
            // 
            this.buttonhh.Location = new System.Drawing.Point(217, 37);
            this.buttonhh.Name = "buttonhh";
            this.buttonhh.Size = new System.Drawing.Size(100, 28);
            this.buttonhh.TabIndex = 10;
            this.buttonhh.Text = "buttonhh";
            this.buttonhh.UseVisualStyleBackColor = true;
            // 
            // chart3
            // 
            chartArea3.Name = "ChartArea1";
            this.chart3.ChartAreas.Add(chartArea3);
            legend3.Name = "Legend1";
            this.chart3.Legends.Add(legend3);
            this.chart3.Location = new System.Drawing.Point(5, 93);
            this.chart3.Name = "chart3";
            this.chart3.Size = new System.Drawing.Size(810, 470);
            this.chart3.TabIndex = 11;
            // 
            // chart4
            // 
            chartArea4.Name = "ChartArea1";
            this.chart4.ChartAreas.Add(chartArea4);
            legend4.Name = "Legend1";
            this.chart4.Legends.Add(legend4);
            this.chart4.Location = new System.Drawing.Point(5, 57);
            this.chart4.Name = "chart4";
            this.chart4.Size = new System.Drawing.Size(810, 260);
            this.chart4.TabIndex = 12;
            // 
            // chart5
            // 
            chartArea5.Name = "ChartArea1";
            this.chart5.ChartAreas.Add(chartArea5);
            legend5.Name = "Legend1";
            this.chart5.Legends.Add(legend5);
            this.chart5.Location = new System.Drawing.Point(5, 323);
            this.chart5.Name = "chart5";
            this.chart5.Size = new System.Drawing.Size(810, 260);
            this.chart5.TabIndex = 13;
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(5, 69);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(140, 20);
            this.checkBox1.TabIndex = 14;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox100
            // 
            this.checkBox100.Location = new System.Drawing.Point(260, 246);
            this.checkBox100.Name = "checkBox100";
            this.checkBox100.Size = new System.Drawing.Size(100, 20);
            this.checkBox100.TabIndex = 15;
            this.checkBox100.Text = "Enable";
            this.checkBox100.UseVisualStyleBackColor = true;
            // 
            // checkBox101
            // 
            this.checkBox101.Location = new System.Drawing.Point(260, 276);
            this.checkBox101.Name = "checkBox101";
            this.checkBox101.Size = new System.Drawing.Size(100, 20);
            this.checkBox101.TabIndex = 16;
            this.checkBox101.Text = "Enable";
            this.checkBox101.UseVisualStyleBackColor = true;
            // 
            // checkBox102
            // 
            this.checkBox102.Location = new System.Drawing.Point(260, 306);
            this.checkBox102.Name = "checkBox102";
            this.checkBox102.Size = new System.Drawing.Size(100, 20);
            this.checkBox102.TabIndex = 17;
            this.checkBox102.Text = "Enable";
            this.checkBox102.UseVisualStyleBackColor = true;
            // 
            // checkBox103
            // 
            this.checkBox103.Location = new System.Drawing.Point(160, 78);
            this.checkBox103.Name = "checkBox103";
            this.checkBox103.Size = new System.Drawing.Size(130, 20);
            this.checkBox103.TabIndex = 18;
            this.checkBox103.Text = "checkBox103";
            this.checkBox103.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.Location = new System.Drawing.Point(735, 69);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(140, 20);
            this.checkBox2.TabIndex = 19;
            this.checkBox2.Text = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.Location = new System.Drawing.Point(5, 93);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(140, 20);
            this.checkBox3.TabIndex = 20;
            this.checkBox3.Text = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            this.checkBox4.Location = new System.Drawing.Point(151, 93);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(140, 20);
            this.checkBox4.TabIndex = 21;
            this.checkBox4.Text = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // checkBox5
            // 
            this.checkBox5.Location = new System.Drawing.Point(125, 100);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(160, 20);
            this.checkBox5.TabIndex = 22;
            this.checkBox5.Text = "Continuous read";
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox99
            // 
            this.checkBox99.Location = new System.Drawing.Point(5, 306);
            this.checkBox99.Name = "checkBox99";
            this.checkBox99.Size = new System.Drawing.Size(80, 20);
            this.checkBox99.TabIndex = 23;
            this.checkBox99.Text = "Read";
            this.checkBox99.UseVisualStyleBackColor = true;
            // 
            // checkBox_ClearSysInfo
            // 
            this.checkBox_ClearSysInfo.Location = new System.Drawing.Point(380, 44);
            this.checkBox_ClearSysInfo.Name = "checkBox_ClearSysInfo";
            this.checkBox_ClearSysInfo.Size = new System.Drawing.Size(250, 20);
            this.checkBox_ClearSysInfo.TabIndex = 24;
            this.checkBox_ClearSysInfo.Text = "checkBox_ClearSysInfo";
            this.checkBox_ClearSysInfo.UseVisualStyleBackColor = true;
            this.checkBox_ClearSysInfo.CheckedChanged += new System.EventHandler(this.checkBox_ClearSysInfo_CheckedChanged);
            // 
            // checkBox_UpdateDiff
            // 
            this.checkBox_UpdateDiff.Location = new System.Drawing.Point(605, 78);
            this.checkBox_UpdateDiff.Name = "checkBox_UpdateDiff";
            this.checkBox_UpdateDiff.Size = new System.Drawing.Size(150, 20);
            this.checkBox_UpdateDiff.TabIndex = 25;
            this.checkBox_UpdateDiff.Text = "checkBox_UpdateDiff";
            this.checkBox_UpdateDiff.UseVisualStyleBackColor = true;
            this.checkBox_UpdateDiff.CheckedChanged += new System.EventHandler(this.checkBox_UpdateDiff_CheckedChanged);
            // 
            // checkBox_VisibleDiffcode
            // 
            this.checkBox_VisibleDiffcode.Location = new System.Drawing.Point(450, 78);
            this.checkBox_VisibleDiffcode.Name = "checkBox_VisibleDiffcode";
            this.checkBox_VisibleDiffcode.Size = new System.Drawing.Size(150, 20);
            this.checkBox_VisibleDiffcode.TabIndex = 26;
            this.checkBox_VisibleDiffcode.Text = "checkBox_VisibleDiffcode";
            this.checkBox_VisibleDiffcode.UseVisualStyleBackColor = true;
            this.checkBox_VisibleDiffcode.CheckedChanged += new System.EventHandler(this.checkBox_VisibleDiffcode_CheckedChanged);
            // 
            // checkBox_updatetips
            // 
            this.checkBox_updatetips.Location = new System.Drawing.Point(295, 78);
            this.checkBox_updatetips.Name = "checkBox_updatetips";
            this.checkBox_updatetips.Size = new System.Drawing.Size(150, 20);
            this.checkBox_updatetips.TabIndex = 27;
            this.checkBox_updatetips.Text = "checkBox_updatetips";
            this.checkBox_updatetips.UseVisualStyleBackColor = true;
            // 
            // comboBox23
            // 
            this.comboBox23.Location = new System.Drawing.Point(5, 78);
            this.comboBox23.Name = "comboBox23";
            this.comboBox23.Size = new System.Drawing.Size(150, 20);
            this.comboBox23.TabIndex = 28;
            this.comboBox23.SelectedIndexChanged += new System.EventHandler(this.comboBox23_SelectedIndexChanged);
            // 
            // comboBox6
            // 
            this.comboBox6.Location = new System.Drawing.Point(125, 10);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(160, 20);
            this.comboBox6.TabIndex = 29;
            // 
            // groupBox35
            // 
            this.groupBox35.Location = new System.Drawing.Point(589, 117);
            this.groupBox35.Name = "groupBox35";
            this.groupBox35.Size = new System.Drawing.Size(300, 200);
            this.groupBox35.TabIndex = 30;
            this.groupBox35.Text = "groupBox35";
            // 
            // groupBox36
            // 
            this.groupBox36.Location = new System.Drawing.Point(5, 1480);
            this.groupBox36.Name = "groupBox36";
            this.groupBox36.Size = new System.Drawing.Size(300, 200);
            this.groupBox36.TabIndex = 31;
            this.groupBox36.Text = "groupBox36";
            // 
            // label163
            // 
            this.label163.Location = new System.Drawing.Point(5, 136);
            this.label163.Name = "label163";
            this.label163.Size = new System.Drawing.Size(100, 20);
            this.label163.TabIndex = 32;
            this.label163.Text = "label163";
            // 
            // label164
            // 
            this.label164.Location = new System.Drawing.Point(457, 321);
            this.label164.Name = "label164";
            this.label164.Size = new System.Drawing.Size(140, 20);
            this.label164.TabIndex = 33;
            this.label164.Text = "label164";
            // 
            // label180
            // 
            this.label180.Location = new System.Drawing.Point(151, 221);
            this.label180.Name = "label180";
            this.label180.Size = new System.Drawing.Size(300, 20);
            this.label180.TabIndex = 34;
            this.label180.Text = "label180";
            // 
            // label181
            // 
            this.label181.Location = new System.Drawing.Point(297, 317);
            this.label181.Name = "label181";
            this.label181.Size = new System.Drawing.Size(140, 20);
            this.label181.TabIndex = 35;
            this.label181.Text = "label181";
            // 
            // label182
            // 
            this.label182.Location = new System.Drawing.Point(297, 293);
            this.label182.Name = "label182";
            this.label182.Size = new System.Drawing.Size(140, 20);
            this.label182.TabIndex = 36;
            this.label182.Text = "label182";
            // 
            // label183
            // 
            this.label183.Location = new System.Drawing.Point(297, 269);
            this.label183.Name = "label183";
            this.label183.Size = new System.Drawing.Size(140, 20);
            this.label183.TabIndex = 37;
            this.label183.Text = "label183";
            // 
            // label184
            // 
            this.label184.Location = new System.Drawing.Point(151, 269);
            this.label184.Name = "label184";
            this.label184.Size = new System.Drawing.Size(140, 20);
            this.label184.TabIndex = 38;
            this.label184.Text = "label184";
            // 
            // label185
            // 
            this.label185.Location = new System.Drawing.Point(151, 149);
            this.label185.Name = "label185";
            this.label185.Size = new System.Drawing.Size(300, 20);
            this.label185.TabIndex = 39;
            this.label185.Text = "";
            // 
            // label186
            // 
            this.label186.Location = new System.Drawing.Point(151, 293);
            this.label186.Name = "label186";
            this.label186.Size = new System.Drawing.Size(140, 20);
            this.label186.TabIndex = 40;
            this.label186.Text = "label186";
            // 
            // label187
            // 
            this.label187.Location = new System.Drawing.Point(151, 173);
            this.label187.Name = "label187";
            this.label187.Size = new System.Drawing.Size(300, 20);
            this.label187.TabIndex = 41;
            this.label187.Text = "";
            // 
            // label188
            // 
            this.label188.Location = new System.Drawing.Point(151, 317);
            this.label188.Name = "label188";
            this.label188.Size = new System.Drawing.Size(140, 20);
            this.label188.TabIndex = 42;
            this.label188.Text = "label188";
            // 
            // label189
            // 
            this.label189.Location = new System.Drawing.Point(66, 16);
            this.label189.Name = "label189";
            this.label189.Size = new System.Drawing.Size(75, 17);
            this.label189.TabIndex = 43;
            this.label189.Text = "label189";
            // 
            // label190
            // 
            this.label190.Location = new System.Drawing.Point(6, 110);
            this.label190.Name = "label190";
            this.label190.Size = new System.Drawing.Size(120, 17);
            this.label190.TabIndex = 44;
            this.label190.Text = "label190";
            // 
            // label191
            // 
            this.label191.Location = new System.Drawing.Point(220, 16);
            this.label191.Name = "label191";
            this.label191.Size = new System.Drawing.Size(75, 17);
            this.label191.TabIndex = 45;
            this.label191.Text = "label191";
            // 
            // label193
            // 
            this.label193.Location = new System.Drawing.Point(589, 549);
            this.label193.Name = "label193";
            this.label193.Size = new System.Drawing.Size(140, 20);
            this.label193.TabIndex = 46;
            this.label193.Text = "label193";
            // 
            // label194
            // 
            this.label194.Location = new System.Drawing.Point(6, 34);
            this.label194.Name = "label194";
            this.label194.Size = new System.Drawing.Size(80, 17);
            this.label194.TabIndex = 47;
            this.label194.Text = "label194";
            // 
            // label195
            // 
            this.label195.Location = new System.Drawing.Point(6, 16);
            this.label195.Name = "label195";
            this.label195.Size = new System.Drawing.Size(80, 17);
            this.label195.TabIndex = 48;
            this.label195.Text = "label195";
            // 
            // label196
            // 
            this.label196.Location = new System.Drawing.Point(6, 52);
            this.label196.Name = "label196";
            this.label196.Size = new System.Drawing.Size(80, 17);
            this.label196.TabIndex = 49;
            this.label196.Text = "label196";
            // 
            // label197
            // 
            this.label197.Location = new System.Drawing.Point(152, 70);
            this.label197.Name = "label197";
            this.label197.Size = new System.Drawing.Size(80, 17);
            this.label197.TabIndex = 50;
            this.label197.Text = "label197";
            // 
            // label198
            // 
            this.label198.Location = new System.Drawing.Point(6, 70);
            this.label198.Name = "label198";
            this.label198.Size = new System.Drawing.Size(80, 17);
            this.label198.TabIndex = 51;
            this.label198.Text = "label198";
            // 
            // label202
            // 
            this.label202.Location = new System.Drawing.Point(152, 106);
            this.label202.Name = "label202";
            this.label202.Size = new System.Drawing.Size(80, 17);
            this.label202.TabIndex = 52;
            this.label202.Text = "label202";
            // 
            // label204
            // 
            this.label204.Location = new System.Drawing.Point(360, 65);
            this.label204.Name = "label204";
            this.label204.Size = new System.Drawing.Size(75, 20);
            this.label204.TabIndex = 53;
            this.label204.Text = "label204";
            // 
            // label205
            // 
            this.label205.Location = new System.Drawing.Point(600, 5);
            this.label205.Name = "label205";
            this.label205.Size = new System.Drawing.Size(75, 20);
            this.label205.TabIndex = 54;
            this.label205.Text = "label205";
            // 
            // label224
            // 
            this.label224.Location = new System.Drawing.Point(151, 245);
            this.label224.Name = "label224";
            this.label224.Size = new System.Drawing.Size(300, 20);
            this.label224.TabIndex = 55;
            this.label224.Text = "label224";
            // 
            // label225
            // 
            this.label225.Location = new System.Drawing.Point(440, 65);
            this.label225.Name = "label225";
            this.label225.Size = new System.Drawing.Size(75, 20);
            this.label225.TabIndex = 56;
            this.label225.Text = "label225";
            // 
            // label226
            // 
            this.label226.Location = new System.Drawing.Point(520, 5);
            this.label226.Name = "label226";
            this.label226.Size = new System.Drawing.Size(75, 20);
            this.label226.TabIndex = 57;
            this.label226.Text = "label226";
            // 
            // label229
            // 
            this.label229.Location = new System.Drawing.Point(151, 197);
            this.label229.Name = "label229";
            this.label229.Size = new System.Drawing.Size(300, 20);
            this.label229.TabIndex = 58;
            this.label229.Text = "label229";
            // 
            // label230
            // 
            this.label230.Location = new System.Drawing.Point(151, 125);
            this.label230.Name = "label230";
            this.label230.Size = new System.Drawing.Size(300, 20);
            this.label230.TabIndex = 59;
            this.label230.Text = "";
            // 
            // label231
            // 
            this.label231.Location = new System.Drawing.Point(5, 293);
            this.label231.Name = "label231";
            this.label231.Size = new System.Drawing.Size(140, 20);
            this.label231.TabIndex = 60;
            this.label231.Text = "label231";
            // 
            // label232
            // 
            this.label232.Location = new System.Drawing.Point(5, 269);
            this.label232.Name = "label232";
            this.label232.Size = new System.Drawing.Size(140, 20);
            this.label232.TabIndex = 61;
            this.label232.Text = "label232";
            // 
            // label233
            // 
            this.label233.Location = new System.Drawing.Point(5, 197);
            this.label233.Name = "label233";
            this.label233.Size = new System.Drawing.Size(140, 20);
            this.label233.TabIndex = 62;
            this.label233.Text = "label233";
            // 
            // label234
            // 
            this.label234.Location = new System.Drawing.Point(5, 245);
            this.label234.Name = "label234";
            this.label234.Size = new System.Drawing.Size(140, 20);
            this.label234.TabIndex = 63;
            this.label234.Text = "label234";
            // 
            // label235
            // 
            this.label235.Location = new System.Drawing.Point(5, 173);
            this.label235.Name = "label235";
            this.label235.Size = new System.Drawing.Size(140, 20);
            this.label235.TabIndex = 64;
            this.label235.Text = "label235";
            // 
            // label236
            // 
            this.label236.Location = new System.Drawing.Point(5, 221);
            this.label236.Name = "label236";
            this.label236.Size = new System.Drawing.Size(140, 20);
            this.label236.TabIndex = 65;
            this.label236.Text = "label236";
            // 
            // label237
            // 
            this.label237.Location = new System.Drawing.Point(5, 149);
            this.label237.Name = "label237";
            this.label237.Size = new System.Drawing.Size(140, 20);
            this.label237.TabIndex = 66;
            this.label237.Text = "label237";
            // 
            // label238
            // 
            this.label238.Location = new System.Drawing.Point(5, 125);
            this.label238.Name = "label238";
            this.label238.Size = new System.Drawing.Size(140, 20);
            this.label238.TabIndex = 67;
            this.label238.Text = "label238";
            // 
            // label612
            // 
            this.label612.Location = new System.Drawing.Point(297, 4093);
            this.label612.Name = "label612";
            this.label612.Size = new System.Drawing.Size(140, 20);
            this.label612.TabIndex = 68;
            this.label612.Text = "label612";
            // 
            // label613
            // 
            this.label613.Location = new System.Drawing.Point(443, 645);
            this.label613.Name = "label613";
            this.label613.Size = new System.Drawing.Size(140, 20);
            this.label613.TabIndex = 69;
            this.label613.Text = "label613";
            // 
            // label614
            // 
            this.label614.Location = new System.Drawing.Point(215, 1067);
            this.label614.Name = "label614";
            this.label614.Size = new System.Drawing.Size(140, 17);
            this.label614.TabIndex = 70;
            this.label614.Text = "label614";
            // 
            // label615
            // 
            this.label615.Location = new System.Drawing.Point(735, 645);
            this.label615.Name = "label615";
            this.label615.Size = new System.Drawing.Size(140, 20);
            this.label615.TabIndex = 71;
            this.label615.Text = "label615";
            // 
            // label616
            // 
            this.label616.Location = new System.Drawing.Point(70, 1067);
            this.label616.Name = "label616";
            this.label616.Size = new System.Drawing.Size(140, 17);
            this.label616.TabIndex = 72;
            this.label616.Text = "label616";
            // 
            // label617
            // 
            this.label617.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label617.Name = "label617";
            this.label617.Size = new System.Drawing.Size(60, 20);
            this.label617.TabIndex = 73;
            this.label617.Text = "label617";
            // 
            // label618
            // 
            this.label618.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label618.Name = "label618";
            this.label618.Size = new System.Drawing.Size(60, 20);
            this.label618.TabIndex = 74;
            this.label618.Text = "label618";
            // 
            // label619
            // 
            this.label619.Location = new System.Drawing.Point(215, 1085);
            this.label619.Name = "label619";
            this.label619.Size = new System.Drawing.Size(140, 17);
            this.label619.TabIndex = 75;
            this.label619.Text = "label619";
            // 
            // label620
            // 
            this.label620.Location = new System.Drawing.Point(70, 1085);
            this.label620.Name = "label620";
            this.label620.Size = new System.Drawing.Size(140, 17);
            this.label620.TabIndex = 76;
            this.label620.Text = "label620";
            // 
            // label621
            // 
            this.label621.Location = new System.Drawing.Point(215, 1103);
            this.label621.Name = "label621";
            this.label621.Size = new System.Drawing.Size(140, 17);
            this.label621.TabIndex = 77;
            this.label621.Text = "label621";
            // 
            // label622
            // 
            this.label622.Location = new System.Drawing.Point(70, 1103);
            this.label622.Name = "label622";
            this.label622.Size = new System.Drawing.Size(140, 17);
            this.label622.TabIndex = 78;
            this.label622.Text = "label622";
            // 
            // label623
            // 
            this.label623.Location = new System.Drawing.Point(215, 1121);
            this.label623.Name = "label623";
            this.label623.Size = new System.Drawing.Size(140, 17);
            this.label623.TabIndex = 79;
            this.label623.Text = "label623";
            // 
            // label624
            // 
            this.label624.Location = new System.Drawing.Point(70, 1121);
            this.label624.Name = "label624";
            this.label624.Size = new System.Drawing.Size(140, 17);
            this.label624.TabIndex = 80;
            this.label624.Text = "label624";
            // 
            // label625
            // 
            this.label625.Location = new System.Drawing.Point(215, 1139);
            this.label625.Name = "label625";
            this.label625.Size = new System.Drawing.Size(140, 17);
            this.label625.TabIndex = 81;
            this.label625.Text = "label625";
            // 
            // label626
            // 
            this.label626.Location = new System.Drawing.Point(70, 1139);
            this.label626.Name = "label626";
            this.label626.Size = new System.Drawing.Size(140, 17);
            this.label626.TabIndex = 82;
            this.label626.Text = "label626";
            // 
            // label627
            // 
            this.label627.Location = new System.Drawing.Point(6, 48);
            this.label627.Name = "label627";
            this.label627.Size = new System.Drawing.Size(60, 17);
            this.label627.TabIndex = 83;
            this.label627.Text = "label627";
            // 
            // label628
            // 
            this.label628.Location = new System.Drawing.Point(6, 31);
            this.label628.Name = "label628";
            this.label628.Size = new System.Drawing.Size(60, 17);
            this.label628.TabIndex = 84;
            this.label628.Text = "label628";
            // 
            // label637
            // 
            this.label637.Location = new System.Drawing.Point(124, 31);
            this.label637.Name = "label637";
            this.label637.Size = new System.Drawing.Size(54, 17);
            this.label637.TabIndex = 85;
            this.label637.Text = "label637";
            // 
            // label638
            // 
            this.label638.Location = new System.Drawing.Point(66, 31);
            this.label638.Name = "label638";
            this.label638.Size = new System.Drawing.Size(54, 17);
            this.label638.TabIndex = 86;
            this.label638.Text = "label638";
            // 
            // label639
            // 
            this.label639.Location = new System.Drawing.Point(240, 31);
            this.label639.Name = "label639";
            this.label639.Size = new System.Drawing.Size(54, 17);
            this.label639.TabIndex = 87;
            this.label639.Text = "label639";
            // 
            // label640
            // 
            this.label640.Location = new System.Drawing.Point(182, 31);
            this.label640.Name = "label640";
            this.label640.Size = new System.Drawing.Size(54, 17);
            this.label640.TabIndex = 88;
            this.label640.Text = "label640";
            // 
            // label641
            // 
            this.label641.Location = new System.Drawing.Point(356, 31);
            this.label641.Name = "label641";
            this.label641.Size = new System.Drawing.Size(54, 17);
            this.label641.TabIndex = 89;
            this.label641.Text = "label641";
            // 
            // label642
            // 
            this.label642.Location = new System.Drawing.Point(298, 31);
            this.label642.Name = "label642";
            this.label642.Size = new System.Drawing.Size(54, 17);
            this.label642.TabIndex = 90;
            this.label642.Text = "label642";
            // 
            // label643
            // 
            this.label643.Location = new System.Drawing.Point(472, 31);
            this.label643.Name = "label643";
            this.label643.Size = new System.Drawing.Size(54, 17);
            this.label643.TabIndex = 91;
            this.label643.Text = "label643";
            // 
            // label644
            // 
            this.label644.Location = new System.Drawing.Point(414, 31);
            this.label644.Name = "label644";
            this.label644.Size = new System.Drawing.Size(54, 17);
            this.label644.TabIndex = 92;
            this.label644.Text = "label644";
            // 
            // label645
            // 
            this.label645.Location = new System.Drawing.Point(124, 48);
            this.label645.Name = "label645";
            this.label645.Size = new System.Drawing.Size(54, 17);
            this.label645.TabIndex = 93;
            this.label645.Text = "label645";
            // 
            // label646
            // 
            this.label646.Location = new System.Drawing.Point(66, 48);
            this.label646.Name = "label646";
            this.label646.Size = new System.Drawing.Size(54, 17);
            this.label646.TabIndex = 94;
            this.label646.Text = "label646";
            // 
            // label647
            // 
            this.label647.Location = new System.Drawing.Point(240, 48);
            this.label647.Name = "label647";
            this.label647.Size = new System.Drawing.Size(54, 17);
            this.label647.TabIndex = 95;
            this.label647.Text = "label647";
            // 
            // label648
            // 
            this.label648.Location = new System.Drawing.Point(356, 48);
            this.label648.Name = "label648";
            this.label648.Size = new System.Drawing.Size(54, 17);
            this.label648.TabIndex = 96;
            this.label648.Text = "label648";
            // 
            // label649
            // 
            this.label649.Location = new System.Drawing.Point(182, 48);
            this.label649.Name = "label649";
            this.label649.Size = new System.Drawing.Size(54, 17);
            this.label649.TabIndex = 97;
            this.label649.Text = "label649";
            // 
            // label650
            // 
            this.label650.Location = new System.Drawing.Point(472, 48);
            this.label650.Name = "label650";
            this.label650.Size = new System.Drawing.Size(54, 17);
            this.label650.TabIndex = 98;
            this.label650.Text = "label650";
            // 
            // label651
            // 
            this.label651.Location = new System.Drawing.Point(298, 48);
            this.label651.Name = "label651";
            this.label651.Size = new System.Drawing.Size(54, 17);
            this.label651.TabIndex = 99;
            this.label651.Text = "label651";
            // 
            // label652
            // 
            this.label652.Location = new System.Drawing.Point(414, 48);
            this.label652.Name = "label652";
            this.label652.Size = new System.Drawing.Size(54, 17);
            this.label652.TabIndex = 100;
            this.label652.Text = "label652";
            // 
            // label653
            // 
            this.label653.Location = new System.Drawing.Point(8, 108);
            this.label653.Name = "label653";
            this.label653.Size = new System.Drawing.Size(100, 20);
            this.label653.TabIndex = 101;
            this.label653.Text = "label653";
            // 
            // label654
            // 
            this.label654.Location = new System.Drawing.Point(108, 108);
            this.label654.Name = "label654";
            this.label654.Size = new System.Drawing.Size(320, 20);
            this.label654.TabIndex = 102;
            this.label654.Text = "label654";
            // 
            // label655
            // 
            this.label655.Location = new System.Drawing.Point(198, 62);
            this.label655.Name = "label655";
            this.label655.Size = new System.Drawing.Size(120, 20);
            this.label655.TabIndex = 103;
            this.label655.Text = "label655";
            // 
            // label656
            // 
            this.label656.Location = new System.Drawing.Point(318, 62);
            this.label656.Name = "label656";
            this.label656.Size = new System.Drawing.Size(65, 20);
            this.label656.TabIndex = 104;
            this.label656.Text = "label656";
            // 
            // label657
            // 
            this.label657.Location = new System.Drawing.Point(318, 84);
            this.label657.Name = "label657";
            this.label657.Size = new System.Drawing.Size(65, 20);
            this.label657.TabIndex = 105;
            this.label657.Text = "label657";
            // 
            // label658
            // 
            this.label658.Location = new System.Drawing.Point(198, 84);
            this.label658.Name = "label658";
            this.label658.Size = new System.Drawing.Size(120, 20);
            this.label658.TabIndex = 106;
            this.label658.Text = "label658";
            // 
            // label659
            // 
            this.label659.Location = new System.Drawing.Point(388, 40);
            this.label659.Name = "label659";
            this.label659.Size = new System.Drawing.Size(120, 20);
            this.label659.TabIndex = 107;
            this.label659.Text = "label659";
            // 
            // label660
            // 
            this.label660.Location = new System.Drawing.Point(508, 40);
            this.label660.Name = "label660";
            this.label660.Size = new System.Drawing.Size(65, 20);
            this.label660.TabIndex = 108;
            this.label660.Text = "label660";
            // 
            // label661
            // 
            this.label661.Location = new System.Drawing.Point(8, 60);
            this.label661.Name = "label661";
            this.label661.Size = new System.Drawing.Size(130, 20);
            this.label661.TabIndex = 109;
            this.label661.Text = "label661";
            // 
            // label662
            // 
            this.label662.Location = new System.Drawing.Point(138, 60);
            this.label662.Name = "label662";
            this.label662.Size = new System.Drawing.Size(200, 20);
            this.label662.TabIndex = 110;
            this.label662.Text = "label662";
            // 
            // label663
            // 
            this.label663.Location = new System.Drawing.Point(175, 130);
            this.label663.Name = "label663";
            this.label663.Size = new System.Drawing.Size(80, 20);
            this.label663.TabIndex = 111;
            this.label663.Text = "label663";
            // 
            // label664
            // 
            this.label664.Location = new System.Drawing.Point(90, 130);
            this.label664.Name = "label664";
            this.label664.Size = new System.Drawing.Size(80, 20);
            this.label664.TabIndex = 112;
            this.label664.Text = "label664";
            // 
            // label862
            // 
            this.label862.Location = new System.Drawing.Point(5, 33);
            this.label862.Name = "label862";
            this.label862.Size = new System.Drawing.Size(110, 20);
            this.label862.TabIndex = 113;
            this.label862.Text = "label862";
            // 
            // label863
            // 
            this.label863.Location = new System.Drawing.Point(117, 33);
            this.label863.Name = "label863";
            this.label863.Size = new System.Drawing.Size(160, 20);
            this.label863.TabIndex = 114;
            this.label863.Text = "";
            // 
            // label_ReActPowerTitle
            // 
            this.label_ReActPowerTitle.Location = new System.Drawing.Point(297, 4165);
            this.label_ReActPowerTitle.Name = "label_ReActPowerTitle";
            this.label_ReActPowerTitle.Size = new System.Drawing.Size(140, 20);
            this.label_ReActPowerTitle.TabIndex = 115;
            this.label_ReActPowerTitle.Text = "label_ReActPowerTitle";
            // 
            // lb_StatusInformatBlock
            // 
            // the status bar's message (MainWinStatusBar), at the right of the bottom strip
            this.lb_StatusInformatBlock.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lb_StatusInformatBlock.Name = "lb_StatusInformatBlock";
            this.lb_StatusInformatBlock.Size = new System.Drawing.Size(140, 24);
            this.lb_StatusInformatBlock.Text = "lb_StatusInformatBlock";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(443, 837);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 200);
            this.panel1.TabIndex = 117;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // panel19
            // 
            this.panel19.Location = new System.Drawing.Point(5, 95);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(520, 28);
            this.panel19.TabIndex = 118;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            this.panel3.TabIndex = 119;
            // 
            // panelSwitchINV
            // 
            this.panelSwitchINV.Location = new System.Drawing.Point(120, 5);
            this.panelSwitchINV.Name = "panelSwitchINV";
            this.panelSwitchINV.Size = new System.Drawing.Size(120, 30);
            this.panelSwitchINV.TabIndex = 120;
            // 
            // panel_DiffCode
            // 
            this.panel_DiffCode.Location = new System.Drawing.Point(5, 165);
            this.panel_DiffCode.Name = "panel_DiffCode";
            this.panel_DiffCode.Size = new System.Drawing.Size(900, 420);
            this.panel_DiffCode.TabIndex = 121;
            // 
            // panel_SetAddr
            // 
            this.panel_SetAddr.Location = new System.Drawing.Point(5, 142);
            this.panel_SetAddr.Name = "panel_SetAddr";
            this.panel_SetAddr.Size = new System.Drawing.Size(154, 26);
            // caption in column 0, the slave box that SerialportSetSlave adds in column 1
            this.panel_SetAddr.ColumnCount = 2;
            this.panel_SetAddr.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.panel_SetAddr.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panel_SetAddr.RowCount = 1;
            this.panel_SetAddr.Controls.Add(this.label617, 0, 0);
            this.panel_SetAddr.TabIndex = 122;
            // 
            // panel_WITGenPort
            // 
            this.panel_WITGenPort.Location = new System.Drawing.Point(5, 1685);
            this.panel_WITGenPort.Name = "panel_WITGenPort";
            this.panel_WITGenPort.Size = new System.Drawing.Size(300, 200);
            this.panel_WITGenPort.TabIndex = 123;
            // 
            // pl_Electric
            // 
            this.pl_Electric.Location = new System.Drawing.Point(3, 5);
            this.pl_Electric.Name = "pl_Electric";
            this.pl_Electric.Size = new System.Drawing.Size(755, 300);
            this.pl_Electric.TabIndex = 124;
            // 
            // pl_SPH_Electric
            // 
            this.pl_SPH_Electric.Location = new System.Drawing.Point(3, 16);
            this.pl_SPH_Electric.Name = "pl_SPH_Electric";
            this.pl_SPH_Electric.Size = new System.Drawing.Size(759, 880);
            this.pl_SPH_Electric.TabIndex = 125;
            // 
            // pl_sphdebugmodel
            // 
            this.pl_sphdebugmodel.Location = new System.Drawing.Point(5, 1857);
            this.pl_sphdebugmodel.Name = "pl_sphdebugmodel";
            this.pl_sphdebugmodel.Size = new System.Drawing.Size(300, 200);
            this.pl_sphdebugmodel.TabIndex = 126;
            // 
            // richTextBox2
            // 
            this.richTextBox2.Location = new System.Drawing.Point(10, 130);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(600, 200);
            this.richTextBox2.TabIndex = 127;
            // 
            // tableLayoutPanel14
            // 
            this.tableLayoutPanel14.Location = new System.Drawing.Point(5, 619);
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            this.tableLayoutPanel14.Size = new System.Drawing.Size(300, 200);
            // the rows the device switch shows and hides (SwitchDevice, MainForm.SwitchDevice.cs)
            this.tableLayoutPanel14.RowCount = 4;
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel14.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 84F));
            this.tableLayoutPanel14.TabIndex = 128;
            // 
            // tableLayoutPanel9
            // 
            this.tableLayoutPanel9.Location = new System.Drawing.Point(5, 1165);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            this.tableLayoutPanel9.Size = new System.Drawing.Size(765, 310);
            // the rows the device switch shows and hides (SwitchDevice, MainForm.SwitchDevice.cs)
            this.tableLayoutPanel9.RowCount = 5;
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel9.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.tableLayoutPanel9.TabIndex = 129;
            this.tableLayoutPanel9.Controls.Add(this.pl_Electric, 0, 1);
            // 
            // tableLayoutPanel_interval
            // 
            this.tableLayoutPanel_interval.Location = new System.Drawing.Point(160, 142);
            this.tableLayoutPanel_interval.Name = "tableLayoutPanel_interval";
            this.tableLayoutPanel_interval.Size = new System.Drawing.Size(154, 26);
            // caption in column 0, the interval box that SerialportSetInterval adds in column 1
            this.tableLayoutPanel_interval.ColumnCount = 2;
            this.tableLayoutPanel_interval.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanel_interval.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_interval.RowCount = 1;
            this.tableLayoutPanel_interval.Controls.Add(this.label618, 0, 0);
            this.tableLayoutPanel_interval.TabIndex = 130;
            // 
            // textBox16
            // 
            this.textBox16.Location = new System.Drawing.Point(125, 70);
            this.textBox16.Name = "textBox16";
            this.textBox16.Size = new System.Drawing.Size(160, 21);
            this.textBox16.TabIndex = 131;
            this.textBox16.TextChanged += new System.EventHandler(this.textBox16_TextChanged);
            // 
            // textBox17
            // 
            this.textBox17.Location = new System.Drawing.Point(125, 40);
            this.textBox17.Name = "textBox17";
            this.textBox17.Size = new System.Drawing.Size(160, 21);
            this.textBox17.TabIndex = 132;
            this.textBox17.TextChanged += new System.EventHandler(this.textBox17_TextChanged);
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(603, 2469);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(140, 21);
            this.textBox3.TabIndex = 133;
            this.textBox3.TextChanged += new System.EventHandler(this.textBox3_TextChanged);
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(5, 5);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(400, 20);
            this.textBox4.TabIndex = 134;
            // 
            // txtDataReceived
            // 
            this.txtDataReceived.Location = new System.Drawing.Point(10, 340);
            this.txtDataReceived.Name = "txtDataReceived";
            this.txtDataReceived.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDataReceived.Multiline = true;
            this.txtDataReceived.Size = new System.Drawing.Size(600, 200);
            this.txtDataReceived.TabIndex = 135;
            // 
            // uC_BinFileCombine1
            // 
            this.uC_BinFileCombine1.Location = new System.Drawing.Point(5, 590);
            this.uC_BinFileCombine1.Name = "uC_BinFileCombine1";
            this.uC_BinFileCombine1.Size = new System.Drawing.Size(140, 24);
            this.uC_BinFileCombine1.TabIndex = 136;
            // 
            // button23
            // 
            this.button23.Location = new System.Drawing.Point(600, 12);
            this.button23.Name = "button23";
            this.button23.Size = new System.Drawing.Size(110, 28);
            this.button23.TabIndex = 137;
            this.button23.Text = "Read / Set";
            this.button23.UseVisualStyleBackColor = true;
            this.button23.Click += new System.EventHandler(this.button23_Click);
            // 
            // button24
            // 
            this.button24.Location = new System.Drawing.Point(600, 12);
            this.button24.Name = "button24";
            this.button24.Size = new System.Drawing.Size(110, 28);
            this.button24.TabIndex = 138;
            this.button24.Text = "Read / Set";
            this.button24.UseVisualStyleBackColor = true;
            this.button24.Click += new System.EventHandler(this.button24_Click);
            // 
            // button25
            // 
            this.button25.Location = new System.Drawing.Point(600, 12);
            this.button25.Name = "button25";
            this.button25.Size = new System.Drawing.Size(110, 28);
            this.button25.TabIndex = 139;
            this.button25.Text = "Read / Set";
            this.button25.UseVisualStyleBackColor = true;
            this.button25.Click += new System.EventHandler(this.button25_Click);
            // 
            // button26
            // 
            this.button26.Location = new System.Drawing.Point(600, 12);
            this.button26.Name = "button26";
            this.button26.Size = new System.Drawing.Size(110, 28);
            this.button26.TabIndex = 140;
            this.button26.Text = "Read / Set";
            this.button26.UseVisualStyleBackColor = true;
            this.button26.Click += new System.EventHandler(this.button26_Click);
            // 
            // button27
            // 
            this.button27.Location = new System.Drawing.Point(600, 12);
            this.button27.Name = "button27";
            this.button27.Size = new System.Drawing.Size(110, 28);
            this.button27.TabIndex = 141;
            this.button27.Text = "Read / Set";
            this.button27.UseVisualStyleBackColor = true;
            this.button27.Click += new System.EventHandler(this.button27_Click);
            // 
            // button28
            // 
            this.button28.Location = new System.Drawing.Point(600, 12);
            this.button28.Name = "button28";
            this.button28.Size = new System.Drawing.Size(110, 28);
            this.button28.TabIndex = 142;
            this.button28.Text = "Read / Set";
            this.button28.UseVisualStyleBackColor = true;
            this.button28.Click += new System.EventHandler(this.button28_Click);
            // 
            // button29
            // 
            this.button29.Location = new System.Drawing.Point(600, 12);
            this.button29.Name = "button29";
            this.button29.Size = new System.Drawing.Size(110, 28);
            this.button29.TabIndex = 143;
            this.button29.Text = "Read / Set";
            this.button29.UseVisualStyleBackColor = true;
            this.button29.Click += new System.EventHandler(this.button29_Click);
            // 
            // button30
            // 
            this.button30.Location = new System.Drawing.Point(600, 12);
            this.button30.Name = "button30";
            this.button30.Size = new System.Drawing.Size(110, 28);
            this.button30.TabIndex = 144;
            this.button30.Text = "Read / Set";
            this.button30.UseVisualStyleBackColor = true;
            this.button30.Click += new System.EventHandler(this.button30_Click);
            // 
            // button31
            // 
            this.button31.Location = new System.Drawing.Point(600, 12);
            this.button31.Name = "button31";
            this.button31.Size = new System.Drawing.Size(110, 28);
            this.button31.TabIndex = 145;
            this.button31.Text = "Read / Set";
            this.button31.UseVisualStyleBackColor = true;
            this.button31.Click += new System.EventHandler(this.button31_Click);
            // 
            // button32
            // 
            this.button32.Location = new System.Drawing.Point(370, 1);
            this.button32.Name = "button32";
            this.button32.Size = new System.Drawing.Size(100, 28);
            this.button32.TabIndex = 146;
            this.button32.Text = "Read all";
            this.button32.UseVisualStyleBackColor = true;
            this.button32.Click += new System.EventHandler(this.button32_Click);
            // 
            // Pl_safety
            // 
            this.Pl_safety.AutoScroll = true;
            this.Pl_safety.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pl_safety.Visible = false;
            this.Pl_safety.Name = "Pl_safety";
            // 
            // panel10
            // 
            this.panel10.AutoScroll = true;
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Visible = false;
            this.panel10.Name = "panel10";
            // 
            // panel11
            // 
            this.panel27.Controls.Add(this.BtnGetFFT);
            this.panel11.Controls.Add(this.button16);
            this.panel11.Controls.Add(this.button19);
            this.panel11.Controls.Add(this.button_AutoTestLog);
            this.panel11.Controls.Add(this.buttonhh);
            this.panel26.Controls.Add(this.chart3);
            this.panel27.Controls.Add(this.chart4);
            this.panel27.Controls.Add(this.chart5);
            this.panel11.Controls.Add(this.checkBox1);
            this.panel18.Controls.Add(this.checkBox100);
            this.panel18.Controls.Add(this.checkBox101);
            this.panel18.Controls.Add(this.checkBox102);
            this.panel11.Controls.Add(this.checkBox2);
            this.panel11.Controls.Add(this.checkBox3);
            this.panel11.Controls.Add(this.checkBox4);
            this.panel18.Controls.Add(this.checkBox99);
            this.panel11.Controls.Add(this.groupBox35);
            this.panel17.Controls.Add(this.groupBox36);
            this.panel11.Controls.Add(this.label164);
            this.panel11.Controls.Add(this.label180);
            this.panel11.Controls.Add(this.label181);
            this.panel11.Controls.Add(this.label182);
            this.panel11.Controls.Add(this.label183);
            this.panel11.Controls.Add(this.label184);
            this.panel11.Controls.Add(this.label185);
            this.panel11.Controls.Add(this.label186);
            this.panel11.Controls.Add(this.label187);
            this.panel11.Controls.Add(this.label188);
            this.panel11.Controls.Add(this.label193);
            this.panel10.Controls.Add(this.label204);
            this.panel10.Controls.Add(this.label205);
            this.panel11.Controls.Add(this.label224);
            this.panel10.Controls.Add(this.label225);
            this.panel11.Controls.Add(this.label229);
            this.panel11.Controls.Add(this.label230);
            this.panel11.Controls.Add(this.label231);
            this.panel11.Controls.Add(this.label232);
            this.panel11.Controls.Add(this.label233);
            this.panel11.Controls.Add(this.label234);
            this.panel11.Controls.Add(this.label235);
            this.panel11.Controls.Add(this.label236);
            this.panel11.Controls.Add(this.label237);
            this.panel11.Controls.Add(this.label238);
            this.panel11.Controls.Add(this.label613);
            this.panel17.Controls.Add(this.label614);
            this.panel11.Controls.Add(this.label615);
            this.panel17.Controls.Add(this.label616);
            this.panel17.Controls.Add(this.label619);
            this.panel17.Controls.Add(this.label620);
            this.panel17.Controls.Add(this.label621);
            this.panel17.Controls.Add(this.label622);
            this.panel17.Controls.Add(this.label623);
            this.panel17.Controls.Add(this.label624);
            this.panel17.Controls.Add(this.label625);
            this.panel17.Controls.Add(this.label626);
            this.panel18.Controls.Add(this.label663);
            this.panel18.Controls.Add(this.label664);
            this.panel27.Controls.Add(this.label862);
            this.panel27.Controls.Add(this.label863);
            this.panel18.Controls.Add(this.panel19);
            // panel3Data
            this.panel3Data.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3Data.Name = "panel3Data";
            this.panel3.Controls.Add(this.panel3Data);
            this.panel17.Controls.Add(this.panel_WITGenPort);
            this.panel8.Controls.Add(this.tableLayoutPanel14);
            this.panel11.Controls.Add(this.textBox3);
            this.panel8.Controls.Add(this.uC_BinFileCombine1);
            this.panel11.AutoScroll = true;
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Visible = false;
            this.panel11.Name = "panel11";
            // 
            // label_ModbusFunction
            // 
            this.label_ModbusFunction.Location = new System.Drawing.Point(10, 14);
            this.label_ModbusFunction.Name = "label_ModbusFunction";
            this.label_ModbusFunction.Size = new System.Drawing.Size(110, 20);
            this.label_ModbusFunction.Text = "Function";
            // 
            // label_ModbusAddress
            // 
            this.label_ModbusAddress.Location = new System.Drawing.Point(10, 44);
            this.label_ModbusAddress.Name = "label_ModbusAddress";
            this.label_ModbusAddress.Size = new System.Drawing.Size(110, 20);
            this.label_ModbusAddress.Text = "Address";
            // 
            // label_ModbusLength
            // 
            this.label_ModbusLength.Location = new System.Drawing.Point(10, 74);
            this.label_ModbusLength.Name = "label_ModbusLength";
            this.label_ModbusLength.Size = new System.Drawing.Size(110, 20);
            this.label_ModbusLength.Text = "Length / Value";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.label_ModbusFunction);
            this.panel12.Controls.Add(this.label_ModbusAddress);
            this.panel12.Controls.Add(this.label_ModbusLength);
            this.panel12.Controls.Add(this.comboBox6);
            this.panel12.Controls.Add(this.textBox17);
            this.panel12.Controls.Add(this.textBox16);
            this.panel12.Controls.Add(this.checkBox5);
            this.panel12.Controls.Add(this.button20);
            this.panel12.Controls.Add(this.richTextBox2);
            this.panel12.Controls.Add(this.txtDataReceived);
            this.panel12.AutoScroll = true;
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Visible = false;
            this.panel12.Name = "panel12";
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.button2);
            this.panel29.Controls.Add(this.button34);
            this.panel20.Controls.Add(this.button36);
            this.panel19.Controls.Add(this.button37);
            this.panel18.Controls.Add(this.button38);
            this.panel18.Controls.Add(this.button39);
            this.panel18.Controls.Add(this.button40);
            this.panel13.Controls.Add(this.button62);
            this.panel18.Controls.Add(this.button66);
            this.panel18.Controls.Add(this.button67);
            this.panel18.Controls.Add(this.button68);
            this.panel31.Controls.Add(this.button69);
            this.panel31.Controls.Add(this.button70);
            this.panel31.Controls.Add(this.button74);
            this.panel13.Controls.Add(this.checkBox24);
            this.panel13.Controls.Add(this.checkBox25);
            this.panel13.Controls.Add(this.checkBox26);
            this.panel13.Controls.Add(this.checkBox27);
            this.panel13.Controls.Add(this.checkBox28);
            this.panel13.Controls.Add(this.checkBox29);
            this.panel13.Controls.Add(this.checkBox30);
            this.panel13.Controls.Add(this.checkBox31);
            this.panel13.Controls.Add(this.checkBox32);
            this.panel13.Controls.Add(this.checkBox33);
            this.panel13.Controls.Add(this.checkBox34);
            this.panel13.Controls.Add(this.checkBox35);
            this.panel13.Controls.Add(this.checkBox36);
            this.panel13.Controls.Add(this.checkBox37);
            this.panel13.Controls.Add(this.checkBox38);
            this.panel13.Controls.Add(this.checkBox39);
            this.panel13.Controls.Add(this.checkBox40);
            this.panel13.Controls.Add(this.checkBox41);
            this.panel13.Controls.Add(this.checkBox42);
            this.panel13.Controls.Add(this.checkBox43);
            this.panel13.Controls.Add(this.checkBox44);
            this.panel13.Controls.Add(this.checkBox45);
            this.panel13.Controls.Add(this.checkBox46);
            this.panel13.Controls.Add(this.checkBox47);
            this.panel13.Controls.Add(this.checkBox48);
            this.panel13.Controls.Add(this.checkBox49);
            this.panel13.Controls.Add(this.checkBox50);
            this.panel13.Controls.Add(this.checkBox51);
            this.panel13.Controls.Add(this.checkBox52);
            this.panel13.Controls.Add(this.checkBox53);
            this.panel29.Controls.Add(this.checkBox54);
            this.panel20.Controls.Add(this.checkBox55);
            this.panel19.Controls.Add(this.checkBox56);
            this.panel18.Controls.Add(this.checkBox57);
            this.panel18.Controls.Add(this.checkBox58);
            this.panel18.Controls.Add(this.checkBox59);
            this.panel18.Controls.Add(this.checkBox60);
            this.panel18.Controls.Add(this.checkBox61);
            this.panel18.Controls.Add(this.checkBox62);
            this.panel25.Controls.Add(this.checkBox82);
            this.panel25.Controls.Add(this.checkBox83);
            this.panel13.Controls.Add(this.checkBox84);
            this.panel13.Controls.Add(this.checkBox85);
            this.panel13.Controls.Add(this.checkBox95);
            this.panel13.Controls.Add(this.checkBox96);
            this.panel18.Controls.Add(this.checkBox97);
            this.panel18.Controls.Add(this.checkBox98);
            this.panel25.Controls.Add(this.comboBox19);
            this.panel13.Controls.Add(this.comboBox21);
            this.panel18.Controls.Add(this.comboBox3);
            this.panel13.Controls.Add(this.comboBox4);
            this.panel13.Controls.Add(this.comboBox5);
            this.panel31.Controls.Add(this.dataGridView2);
            this.panel25.Controls.Add(this.groupBox33);
            this.panel4.Controls.Add(this.groupBox34);
            this.panel13.Controls.Add(this.label100);
            this.panel13.Controls.Add(this.label101);
            this.panel13.Controls.Add(this.label102);
            this.panel13.Controls.Add(this.label103);
            this.groupBox11.Controls.Add(this.label104);
            this.groupBox11.Controls.Add(this.label105);
            this.panel13.Controls.Add(this.label106);
            this.panel13.Controls.Add(this.label110);
            this.panel13.Controls.Add(this.label114);
            this.groupBox12.Controls.Add(this.label115);
            this.groupBox12.Controls.Add(this.label116);
            this.groupBox12.Controls.Add(this.label117);
            this.groupBox12.Controls.Add(this.label118);
            this.groupBox12.Controls.Add(this.label119);
            this.groupBox12.Controls.Add(this.label120);
            this.groupBox12.Controls.Add(this.label121);
            this.groupBox12.Controls.Add(this.label122);
            this.groupBox12.Controls.Add(this.label123);
            this.groupBox12.Controls.Add(this.label124);
            this.groupBox12.Controls.Add(this.label125);
            this.groupBox12.Controls.Add(this.label126);
            this.groupBox12.Controls.Add(this.label127);
            this.groupBox12.Controls.Add(this.label128);
            this.groupBox12.Controls.Add(this.label129);
            this.groupBox12.Controls.Add(this.label130);
            this.groupBox12.Controls.Add(this.label131);
            this.groupBox12.Controls.Add(this.label132);
            this.groupBox12.Controls.Add(this.label133);
            this.groupBox12.Controls.Add(this.label134);
            this.panel13.Controls.Add(this.label136);
            this.panel13.Controls.Add(this.label137);
            this.panel13.Controls.Add(this.label138);
            this.panel13.Controls.Add(this.label139);
            this.panel13.Controls.Add(this.label140);
            this.panel13.Controls.Add(this.label141);
            this.panel13.Controls.Add(this.label142);
            this.panel13.Controls.Add(this.label143);
            this.panel13.Controls.Add(this.label144);
            this.panel13.Controls.Add(this.label145);
            this.panel13.Controls.Add(this.label146);
            this.groupBox14.Controls.Add(this.label147);
            this.panel13.Controls.Add(this.label148);
            this.panel13.Controls.Add(this.label149);
            this.panel13.Controls.Add(this.label150);
            this.panel13.Controls.Add(this.label151);
            this.panel13.Controls.Add(this.label1693);
            this.groupBox13.Controls.Add(this.label177);
            this.panel13.Controls.Add(this.label178);
            this.panel13.Controls.Add(this.label2);
            this.groupBox11.Controls.Add(this.label206);
            this.groupBox11.Controls.Add(this.label207);
            this.groupBox14.Controls.Add(this.label208);
            this.groupBox14.Controls.Add(this.label209);
            this.groupBox14.Controls.Add(this.label210);
            this.groupBox14.Controls.Add(this.label211);
            this.groupBox11.Controls.Add(this.label212);
            this.groupBox11.Controls.Add(this.label213);
            this.groupBox11.Controls.Add(this.label214);
            this.groupBox11.Controls.Add(this.label215);
            this.groupBox11.Controls.Add(this.label216);
            this.groupBox11.Controls.Add(this.label217);
            this.panel10.Controls.Add(this.label218);
            this.panel10.Controls.Add(this.label219);
            this.groupBox11.Controls.Add(this.label220);
            this.groupBox11.Controls.Add(this.label221);
            this.groupBox14.Controls.Add(this.label222);
            this.groupBox14.Controls.Add(this.label223);
            this.groupBox11.Controls.Add(this.label228);
            this.panel10.Controls.Add(this.label243);
            this.panel10.Controls.Add(this.label246);
            this.panel10.Controls.Add(this.label247);
            this.panel10.Controls.Add(this.label248);
            this.panel10.Controls.Add(this.label249);
            this.panel10.Controls.Add(this.label250);
            this.panel10.Controls.Add(this.label251);
            this.panel10.Controls.Add(this.label252);
            this.panel10.Controls.Add(this.label253);
            this.panel10.Controls.Add(this.label254);
            this.panel10.Controls.Add(this.label255);
            this.panel10.Controls.Add(this.label256);
            this.panel13.Controls.Add(this.label257);
            this.panel10.Controls.Add(this.label258);
            this.panel13.Controls.Add(this.label259);
            this.panel10.Controls.Add(this.label260);
            this.panel10.Controls.Add(this.label261);
            this.panel10.Controls.Add(this.label262);
            this.panel10.Controls.Add(this.label263);
            this.panel10.Controls.Add(this.label264);
            this.panel10.Controls.Add(this.label265);
            this.panel10.Controls.Add(this.label266);
            this.panel10.Controls.Add(this.label267);
            this.panel10.Controls.Add(this.label268);
            this.panel10.Controls.Add(this.label269);
            this.panel10.Controls.Add(this.label270);
            this.panel10.Controls.Add(this.label271);
            this.panel10.Controls.Add(this.label272);
            this.panel10.Controls.Add(this.label273);
            this.panel10.Controls.Add(this.label277);
            this.panel10.Controls.Add(this.label278);
            this.panel10.Controls.Add(this.label279);
            this.panel10.Controls.Add(this.label280);
            this.panel10.Controls.Add(this.label281);
            this.panel10.Controls.Add(this.label282);
            this.panel10.Controls.Add(this.label283);
            this.panel10.Controls.Add(this.label284);
            this.panel10.Controls.Add(this.label285);
            this.panel10.Controls.Add(this.label286);
            this.panel10.Controls.Add(this.label287);
            this.panel10.Controls.Add(this.label288);
            this.panel10.Controls.Add(this.label289);
            this.panel10.Controls.Add(this.label290);
            this.panel10.Controls.Add(this.label291);
            this.panel10.Controls.Add(this.label292);
            this.panel10.Controls.Add(this.label294);
            this.panel10.Controls.Add(this.label295);
            this.panel10.Controls.Add(this.label296);
            this.panel10.Controls.Add(this.label297);
            this.panel10.Controls.Add(this.label298);
            this.panel10.Controls.Add(this.label299);
            this.panel10.Controls.Add(this.label300);
            this.panel10.Controls.Add(this.label301);
            this.panel10.Controls.Add(this.label302);
            this.panel10.Controls.Add(this.label303);
            this.panel10.Controls.Add(this.label304);
            this.panel10.Controls.Add(this.label305);
            this.panel10.Controls.Add(this.label306);
            this.panel10.Controls.Add(this.label307);
            this.panel10.Controls.Add(this.label308);
            this.panel10.Controls.Add(this.label309);
            this.panel10.Controls.Add(this.label310);
            this.panel10.Controls.Add(this.label311);
            this.panel10.Controls.Add(this.label312);
            this.panel10.Controls.Add(this.label313);
            this.panel10.Controls.Add(this.label314);
            this.panel10.Controls.Add(this.label315);
            this.panel10.Controls.Add(this.label316);
            this.panel10.Controls.Add(this.label317);
            this.panel10.Controls.Add(this.label318);
            this.panel10.Controls.Add(this.label319);
            this.panel10.Controls.Add(this.label320);
            this.panel29.Controls.Add(this.label401);
            this.panel20.Controls.Add(this.label402);
            this.panel19.Controls.Add(this.label403);
            this.panel18.Controls.Add(this.label404);
            this.panel18.Controls.Add(this.label405);
            this.panel29.Controls.Add(this.label406);
            this.groupBox11.Controls.Add(this.label5);
            this.groupBox7.Controls.Add(this.label54);
            this.groupBox14.Controls.Add(this.label55);
            this.panel13.Controls.Add(this.label57);
            this.panel17.Controls.Add(this.label576);
            this.panel17.Controls.Add(this.label577);
            this.panel13.Controls.Add(this.label578);
            this.panel17.Controls.Add(this.label579);
            this.groupBox7.Controls.Add(this.label58);
            this.panel17.Controls.Add(this.label580);
            this.panel13.Controls.Add(this.label581);
            this.panel13.Controls.Add(this.label583);
            this.panel17.Controls.Add(this.label584);
            this.panel17.Controls.Add(this.label585);
            this.panel13.Controls.Add(this.label586);
            this.panel13.Controls.Add(this.label587);
            this.panel17.Controls.Add(this.label588);
            this.panel17.Controls.Add(this.label589);
            this.panel13.Controls.Add(this.label590);
            this.panel17.Controls.Add(this.label591);
            this.panel17.Controls.Add(this.label592);
            this.panel13.Controls.Add(this.label593);
            this.panel17.Controls.Add(this.label594);
            this.panel17.Controls.Add(this.label595);
            this.panel13.Controls.Add(this.label596);
            this.panel13.Controls.Add(this.label597);
            this.panel17.Controls.Add(this.label598);
            this.panel17.Controls.Add(this.label599);
            this.panel13.Controls.Add(this.label600);
            this.panel13.Controls.Add(this.label601);
            this.panel17.Controls.Add(this.label602);
            this.panel17.Controls.Add(this.label603);
            this.panel17.Controls.Add(this.label604);
            this.panel17.Controls.Add(this.label605);
            this.panel13.Controls.Add(this.label606);
            this.panel17.Controls.Add(this.label608);
            this.panel17.Controls.Add(this.label609);
            this.panel17.Controls.Add(this.label610);
            this.panel17.Controls.Add(this.label611);
            this.panel20.Controls.Add(this.label665);
            this.panel4.Controls.Add(this.label671);
            this.panel13.Controls.Add(this.label672);
            this.panel13.Controls.Add(this.label673);
            this.panel13.Controls.Add(this.label674);
            this.panel13.Controls.Add(this.label675);
            this.panel13.Controls.Add(this.label676);
            this.panel13.Controls.Add(this.label677);
            this.panel13.Controls.Add(this.label678);
            this.panel13.Controls.Add(this.label679);
            this.groupBox7.Controls.Add(this.label68);
            this.groupBox7.Controls.Add(this.label69);
            this.groupBox14.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.label70);
            this.panel13.Controls.Add(this.label702);
            this.panel13.Controls.Add(this.label703);
            this.panel25.Controls.Add(this.label704);
            this.groupBox7.Controls.Add(this.label71);
            this.groupBox7.Controls.Add(this.label72);
            this.panel13.Controls.Add(this.label73);
            this.groupBox12.Controls.Add(this.label74);
            this.groupBox12.Controls.Add(this.label75);
            this.groupBox1.Controls.Add(this.label755);
            this.groupBox1.Controls.Add(this.label756);
            this.groupBox1.Controls.Add(this.label757);
            this.groupBox1.Controls.Add(this.label758);
            this.groupBox1.Controls.Add(this.label759);
            this.groupBox12.Controls.Add(this.label76);
            this.groupBox1.Controls.Add(this.label760);
            this.groupBox1.Controls.Add(this.label762);
            this.groupBox1.Controls.Add(this.label763);
            this.groupBox12.Controls.Add(this.label77);
            this.groupBox12.Controls.Add(this.label78);
            this.panel17.Controls.Add(this.label786);
            this.panel17.Controls.Add(this.label787);
            this.panel17.Controls.Add(this.label788);
            this.panel17.Controls.Add(this.label789);
            this.groupBox14.Controls.Add(this.label79);
            this.panel17.Controls.Add(this.label790);
            this.panel17.Controls.Add(this.label791);
            this.panel17.Controls.Add(this.label792);
            this.panel17.Controls.Add(this.label793);
            this.panel17.Controls.Add(this.label794);
            this.panel17.Controls.Add(this.label795);
            this.panel17.Controls.Add(this.label796);
            this.panel17.Controls.Add(this.label797);
            this.panel17.Controls.Add(this.label798);
            this.panel17.Controls.Add(this.label799);
            this.panel17.Controls.Add(this.label800);
            this.panel17.Controls.Add(this.label801);
            this.panel17.Controls.Add(this.label802);
            this.panel17.Controls.Add(this.label803);
            this.panel17.Controls.Add(this.label804);
            this.panel17.Controls.Add(this.label805);
            this.panel17.Controls.Add(this.label806);
            this.panel17.Controls.Add(this.label807);
            this.panel17.Controls.Add(this.label808);
            this.panel17.Controls.Add(this.label809);
            this.groupBox14.Controls.Add(this.label81);
            this.panel17.Controls.Add(this.label810);
            this.panel17.Controls.Add(this.label811);
            this.panel17.Controls.Add(this.label812);
            this.panel17.Controls.Add(this.label813);
            this.panel17.Controls.Add(this.label814);
            this.panel17.Controls.Add(this.label815);
            this.panel17.Controls.Add(this.label816);
            this.panel17.Controls.Add(this.label817);
            this.groupBox14.Controls.Add(this.label82);
            this.groupBox14.Controls.Add(this.label83);
            this.groupBox1.Controls.Add(this.label84);
            this.groupBox12.Controls.Add(this.label86);
            this.panel13.Controls.Add(this.label867);
            this.panel13.Controls.Add(this.label868);
            this.panel13.Controls.Add(this.label869);
            this.panel13.Controls.Add(this.label87);
            this.groupBox14.Controls.Add(this.label873);
            this.groupBox14.Controls.Add(this.label874);
            this.groupBox14.Controls.Add(this.label875);
            this.groupBox7.Controls.Add(this.label876);
            this.groupBox12.Controls.Add(this.label877);
            this.panel13.Controls.Add(this.label879);
            this.groupBox1.Controls.Add(this.label88);
            this.panel13.Controls.Add(this.label883);
            this.groupBox12.Controls.Add(this.label89);
            this.groupBox12.Controls.Add(this.label90);
            this.groupBox12.Controls.Add(this.label900);
            this.panel13.Controls.Add(this.label91);
            this.groupBox23.Controls.Add(this.label915);
            this.groupBox23.Controls.Add(this.label916);
            this.groupBox23.Controls.Add(this.label917);
            this.groupBox23.Controls.Add(this.label918);
            this.groupBox23.Controls.Add(this.label919);
            this.groupBox1.Controls.Add(this.label92);
            this.groupBox23.Controls.Add(this.label920);
            this.groupBox23.Controls.Add(this.label921);
            this.groupBox14.Controls.Add(this.label93);
            this.groupBox1.Controls.Add(this.label94);
            this.panel13.Controls.Add(this.label96);
            this.panel13.Controls.Add(this.label98);
            this.groupBox13.Controls.Add(this.label_AFCI);
            this.groupBox13.Controls.Add(this.label_M3Debug);
            this.groupBox13.Controls.Add(this.label_dspSoftdebugVersion);
            this.panel18.Controls.Add(this.panel20);
            this.panel18.Controls.Add(this.panel29);
            this.panel13.Controls.Add(this.panel89);
            this.panel13.Controls.Add(this.panel93);
            this.panel13.Controls.Add(this.panel94);
            this.panel13.Controls.Add(this.panel_TimeSettingTop);
            this.panel4.Controls.Add(this.pictureBox10);
            this.panel25.Controls.Add(this.pictureBox11);
            this.panel4.Controls.Add(this.pictureBox13);
            this.panel4.Controls.Add(this.pictureBox7);
            this.panel4.Controls.Add(this.pictureBox8);
            this.panel4.Controls.Add(this.pictureBox9);
            this.panel13.Controls.Add(this.radioButton1);
            this.panel_TimePeriods.Controls.Add(this.radioButton7);
            this.pl_timeSetting.Controls.Add(this.tableLayoutPanel28);
            this.pl_timeSetting.Controls.Add(this.panel_TimePeriods);
            this.panel13.Controls.Add(this.tableLayoutPanel29);
            this.panel29.Controls.Add(this.textBox14);
            this.panel20.Controls.Add(this.textBox15);
            this.panel19.Controls.Add(this.textBox38);
            this.panel18.Controls.Add(this.textBox39);
            this.panel18.Controls.Add(this.textBox40);
            this.panel18.Controls.Add(this.textBox41);
            this.panel18.Controls.Add(this.textBox42);
            this.panel18.Controls.Add(this.textBox43);
            this.panel18.Controls.Add(this.textBox44);
            this.panel25.Controls.Add(this.textBox53);
            this.panel13.Controls.Add(this.textBox60);
            this.panel13.Controls.Add(this.textBox61);
            this.panel18.Controls.Add(this.textBox62);
            this.panel18.Controls.Add(this.textBox63);
            this.panel18.Controls.Add(this.textBox64);
            this.panel18.Controls.Add(this.textBox65);
            this.panel18.Controls.Add(this.textBox66);
            this.panel18.Controls.Add(this.textBox67);
            this.panel18.Controls.Add(this.uC_MultiCbbTimeSetting);
            this.tableLayoutPanel28.Controls.Add(this.uc_DryContactFunction, 0, 2);
            this.groupBox13.Controls.Add(this.button63);
            this.panel13.AutoScroll = true;
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Visible = false;
            this.panel13.Name = "panel13";
            // 
            // lb_SpaAcR
            // 
            this.lb_SpaAcR.Location = new System.Drawing.Point(8, 90);
            this.lb_SpaAcR.Name = "lb_SpaAcR";
            this.lb_SpaAcR.Size = new System.Drawing.Size(38, 20);
            this.lb_SpaAcR.Text = "R";
            // 
            // lb_SpaPload
            // 
            this.lb_SpaPload.Location = new System.Drawing.Point(8, 214);
            this.lb_SpaPload.Name = "lb_SpaPload";
            this.lb_SpaPload.Size = new System.Drawing.Size(130, 20);
            this.lb_SpaPload.Text = "Pload(W):";
            // 
            // lb_SpaPgrid
            // 
            this.lb_SpaPgrid.Location = new System.Drawing.Point(8, 234);
            this.lb_SpaPgrid.Name = "lb_SpaPgrid";
            this.lb_SpaPgrid.Size = new System.Drawing.Size(130, 20);
            this.lb_SpaPgrid.Text = "Pgrid(W):";
            // 
            // lb_SpaSoc
            // 
            this.lb_SpaSoc.Location = new System.Drawing.Point(8, 18);
            this.lb_SpaSoc.Name = "lb_SpaSoc";
            this.lb_SpaSoc.Size = new System.Drawing.Size(130, 20);
            this.lb_SpaSoc.Text = "SOC(%):";
            // 
            // lb_SpaOffgridR
            // 
            this.lb_SpaOffgridR.Location = new System.Drawing.Point(8, 36);
            this.lb_SpaOffgridR.Name = "lb_SpaOffgridR";
            this.lb_SpaOffgridR.Size = new System.Drawing.Size(38, 20);
            this.lb_SpaOffgridR.Text = "R";
            // 
            // lb_SpaPv1
            // 
            this.lb_SpaPv1.Location = new System.Drawing.Point(6, 36);
            this.lb_SpaPv1.Name = "lb_SpaPv1";
            this.lb_SpaPv1.Size = new System.Drawing.Size(38, 20);
            this.lb_SpaPv1.Text = "PV1";
            // 
            // lb_SpaPv2
            // 
            this.lb_SpaPv2.Location = new System.Drawing.Point(6, 56);
            this.lb_SpaPv2.Name = "lb_SpaPv2";
            this.lb_SpaPv2.Size = new System.Drawing.Size(38, 20);
            this.lb_SpaPv2.Text = "PV2";
            // 
            // lb_SpaPvTotal
            // 
            this.lb_SpaPvTotal.Location = new System.Drawing.Point(6, 76);
            this.lb_SpaPvTotal.Name = "lb_SpaPvTotal";
            this.lb_SpaPvTotal.Size = new System.Drawing.Size(38, 20);
            this.lb_SpaPvTotal.Text = "Total";
            // 
            // lb_MaxPv1
            // 
            this.lb_MaxPv1.Location = new System.Drawing.Point(66, 14);
            this.lb_MaxPv1.Name = "lb_MaxPv1";
            this.lb_MaxPv1.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv1.Text = "PV1";
            // 
            // lb_MaxPv2
            // 
            this.lb_MaxPv2.Location = new System.Drawing.Point(124, 14);
            this.lb_MaxPv2.Name = "lb_MaxPv2";
            this.lb_MaxPv2.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv2.Text = "PV2";
            // 
            // lb_MaxPv3
            // 
            this.lb_MaxPv3.Location = new System.Drawing.Point(182, 14);
            this.lb_MaxPv3.Name = "lb_MaxPv3";
            this.lb_MaxPv3.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv3.Text = "PV3";
            // 
            // lb_MaxPv4
            // 
            this.lb_MaxPv4.Location = new System.Drawing.Point(240, 14);
            this.lb_MaxPv4.Name = "lb_MaxPv4";
            this.lb_MaxPv4.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv4.Text = "PV4";
            // 
            // lb_MaxPv5
            // 
            this.lb_MaxPv5.Location = new System.Drawing.Point(298, 14);
            this.lb_MaxPv5.Name = "lb_MaxPv5";
            this.lb_MaxPv5.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv5.Text = "PV5";
            // 
            // lb_MaxPv6
            // 
            this.lb_MaxPv6.Location = new System.Drawing.Point(356, 14);
            this.lb_MaxPv6.Name = "lb_MaxPv6";
            this.lb_MaxPv6.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv6.Text = "PV6";
            // 
            // lb_MaxPv7
            // 
            this.lb_MaxPv7.Location = new System.Drawing.Point(414, 14);
            this.lb_MaxPv7.Name = "lb_MaxPv7";
            this.lb_MaxPv7.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv7.Text = "PV7";
            // 
            // lb_MaxPv8
            // 
            this.lb_MaxPv8.Location = new System.Drawing.Point(472, 14);
            this.lb_MaxPv8.Name = "lb_MaxPv8";
            this.lb_MaxPv8.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv8.Text = "PV8";
            // 
            // lb_MaxPv9
            // 
            this.lb_MaxPv9.Location = new System.Drawing.Point(66, 82);
            this.lb_MaxPv9.Name = "lb_MaxPv9";
            this.lb_MaxPv9.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv9.Text = "PV9";
            // 
            // lb_MaxPv10
            // 
            this.lb_MaxPv10.Location = new System.Drawing.Point(124, 82);
            this.lb_MaxPv10.Name = "lb_MaxPv10";
            this.lb_MaxPv10.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv10.Text = "PV10";
            // 
            // lb_MaxPv11
            // 
            this.lb_MaxPv11.Location = new System.Drawing.Point(182, 82);
            this.lb_MaxPv11.Name = "lb_MaxPv11";
            this.lb_MaxPv11.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv11.Text = "PV11";
            // 
            // lb_MaxPv12
            // 
            this.lb_MaxPv12.Location = new System.Drawing.Point(240, 82);
            this.lb_MaxPv12.Name = "lb_MaxPv12";
            this.lb_MaxPv12.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv12.Text = "PV12";
            // 
            // lb_MaxPv13
            // 
            this.lb_MaxPv13.Location = new System.Drawing.Point(298, 82);
            this.lb_MaxPv13.Name = "lb_MaxPv13";
            this.lb_MaxPv13.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv13.Text = "PV13";
            // 
            // lb_MaxPv14
            // 
            this.lb_MaxPv14.Location = new System.Drawing.Point(356, 82);
            this.lb_MaxPv14.Name = "lb_MaxPv14";
            this.lb_MaxPv14.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv14.Text = "PV14";
            // 
            // lb_MaxPv15
            // 
            this.lb_MaxPv15.Location = new System.Drawing.Point(414, 82);
            this.lb_MaxPv15.Name = "lb_MaxPv15";
            this.lb_MaxPv15.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv15.Text = "PV15";
            // 
            // lb_MaxPv16
            // 
            this.lb_MaxPv16.Location = new System.Drawing.Point(472, 82);
            this.lb_MaxPv16.Name = "lb_MaxPv16";
            this.lb_MaxPv16.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxPv16.Text = "PV16";
            // 
            // lb_MaxStrVolt1
            // 
            this.lb_MaxStrVolt1.Location = new System.Drawing.Point(70, 850);
            this.lb_MaxStrVolt1.Name = "lb_MaxStrVolt1";
            this.lb_MaxStrVolt1.Size = new System.Drawing.Size(140, 17);
            this.lb_MaxStrVolt1.Text = "Volt(V)";
            // 
            // lb_MaxStrCurr1
            // 
            this.lb_MaxStrCurr1.Location = new System.Drawing.Point(215, 850);
            this.lb_MaxStrCurr1.Name = "lb_MaxStrCurr1";
            this.lb_MaxStrCurr1.Size = new System.Drawing.Size(140, 17);
            this.lb_MaxStrCurr1.Text = "Curr(A)";
            // 
            // lb_MaxStrVolt2
            // 
            this.lb_MaxStrVolt2.Location = new System.Drawing.Point(450, 850);
            this.lb_MaxStrVolt2.Name = "lb_MaxStrVolt2";
            this.lb_MaxStrVolt2.Size = new System.Drawing.Size(140, 17);
            this.lb_MaxStrVolt2.Text = "Volt(V)";
            // 
            // lb_MaxStrCurr2
            // 
            this.lb_MaxStrCurr2.Location = new System.Drawing.Point(595, 850);
            this.lb_MaxStrCurr2.Name = "lb_MaxStrCurr2";
            this.lb_MaxStrCurr2.Size = new System.Drawing.Size(140, 17);
            this.lb_MaxStrCurr2.Text = "Curr(A)";
            // 
            // lb_TlxPv1
            // 
            this.lb_TlxPv1.Location = new System.Drawing.Point(62, 16);
            this.lb_TlxPv1.Name = "lb_TlxPv1";
            this.lb_TlxPv1.Size = new System.Drawing.Size(56, 17);
            this.lb_TlxPv1.Text = "PV1";
            // 
            // lb_TlxPv2
            // 
            this.lb_TlxPv2.Location = new System.Drawing.Point(120, 16);
            this.lb_TlxPv2.Name = "lb_TlxPv2";
            this.lb_TlxPv2.Size = new System.Drawing.Size(56, 17);
            this.lb_TlxPv2.Text = "PV2";
            // 
            // lb_TlxPv3
            // 
            this.lb_TlxPv3.Location = new System.Drawing.Point(178, 16);
            this.lb_TlxPv3.Name = "lb_TlxPv3";
            this.lb_TlxPv3.Size = new System.Drawing.Size(56, 17);
            this.lb_TlxPv3.Text = "PV3";
            // 
            // lb_TlxPv4
            // 
            this.lb_TlxPv4.Location = new System.Drawing.Point(236, 16);
            this.lb_TlxPv4.Name = "lb_TlxPv4";
            this.lb_TlxPv4.Size = new System.Drawing.Size(56, 17);
            this.lb_TlxPv4.Text = "PV4";
            // 
            // lb_TlxAcR
            // 
            this.lb_TlxAcR.Location = new System.Drawing.Point(6, 35);
            this.lb_TlxAcR.Name = "lb_TlxAcR";
            this.lb_TlxAcR.Size = new System.Drawing.Size(60, 17);
            this.lb_TlxAcR.Text = "R";
            // 
            // lb_TlxAcS
            // 
            this.lb_TlxAcS.Location = new System.Drawing.Point(6, 53);
            this.lb_TlxAcS.Name = "lb_TlxAcS";
            this.lb_TlxAcS.Size = new System.Drawing.Size(60, 17);
            this.lb_TlxAcS.Text = "S";
            // 
            // lb_TlxAcT
            // 
            this.lb_TlxAcT.Location = new System.Drawing.Point(6, 71);
            this.lb_TlxAcT.Name = "lb_TlxAcT";
            this.lb_TlxAcT.Size = new System.Drawing.Size(60, 17);
            this.lb_TlxAcT.Text = "T";
            // 
            // lb_TlxAcLine
            // 
            this.lb_TlxAcLine.Location = new System.Drawing.Point(6, 89);
            this.lb_TlxAcLine.Name = "lb_TlxAcLine";
            this.lb_TlxAcLine.Size = new System.Drawing.Size(60, 17);
            this.lb_TlxAcLine.Text = "RS/ST/TR";
            // 
            // lb_TlxPF
            // 
            this.lb_TlxPF.Location = new System.Drawing.Point(6, 164);
            this.lb_TlxPF.Name = "lb_TlxPF";
            this.lb_TlxPF.Size = new System.Drawing.Size(120, 17);
            this.lb_TlxPF.Text = "PF:";
            // 
            // lb_TlxIso
            // 
            this.lb_TlxIso.Location = new System.Drawing.Point(6, 124);
            this.lb_TlxIso.Name = "lb_TlxIso";
            this.lb_TlxIso.Size = new System.Drawing.Size(80, 17);
            this.lb_TlxIso.Text = "ISO:";
            // 
            // lb_TlxTracker
            // 
            this.lb_TlxTracker.Location = new System.Drawing.Point(6, 142);
            this.lb_TlxTracker.Name = "lb_TlxTracker";
            this.lb_TlxTracker.Size = new System.Drawing.Size(80, 17);
            this.lb_TlxTracker.Text = "Tracker:";
            // 
            // lb_TlxPBus
            // 
            this.lb_TlxPBus.Location = new System.Drawing.Point(152, 16);
            this.lb_TlxPBus.Name = "lb_TlxPBus";
            this.lb_TlxPBus.Size = new System.Drawing.Size(80, 17);
            this.lb_TlxPBus.Text = "PBus(V):";
            // 
            // lb_TlxNBus
            // 
            this.lb_TlxNBus.Location = new System.Drawing.Point(152, 34);
            this.lb_TlxNBus.Name = "lb_TlxNBus";
            this.lb_TlxNBus.Size = new System.Drawing.Size(80, 17);
            this.lb_TlxNBus.Text = "NBus(V):";
            // 
            // lb_TlxBus
            // 
            this.lb_TlxBus.Location = new System.Drawing.Point(152, 52);
            this.lb_TlxBus.Name = "lb_TlxBus";
            this.lb_TlxBus.Size = new System.Drawing.Size(80, 17);
            this.lb_TlxBus.Text = "Bus(V):";
            // 
            // lb_TlxAfci
            // 
            this.lb_TlxAfci.Location = new System.Drawing.Point(6, 34);
            this.lb_TlxAfci.Name = "lb_TlxAfci";
            this.lb_TlxAfci.Size = new System.Drawing.Size(110, 17);
            this.lb_TlxAfci.Text = "AFCI Ver:";
            // 
            // lb_TlxDspDebug
            // 
            this.lb_TlxDspDebug.Location = new System.Drawing.Point(6, 52);
            this.lb_TlxDspDebug.Name = "lb_TlxDspDebug";
            this.lb_TlxDspDebug.Size = new System.Drawing.Size(110, 17);
            this.lb_TlxDspDebug.Text = "DSP Debug Ver:";
            // 
            // lb_TlxM3Debug
            // 
            this.lb_TlxM3Debug.Location = new System.Drawing.Point(6, 70);
            this.lb_TlxM3Debug.Name = "lb_TlxM3Debug";
            this.lb_TlxM3Debug.Size = new System.Drawing.Size(110, 17);
            this.lb_TlxM3Debug.Text = "M3 Debug Ver:";
            // 
            // lb_TlxBdc
            // 
            this.lb_TlxBdc.Location = new System.Drawing.Point(6, 88);
            this.lb_TlxBdc.Name = "lb_TlxBdc";
            this.lb_TlxBdc.Size = new System.Drawing.Size(110, 17);
            this.lb_TlxBdc.Text = "BDC Detect:";
            // 
            // lb_TlxGrid
            // 
            this.lb_TlxGrid.Location = new System.Drawing.Point(6, 160);
            this.lb_TlxGrid.Name = "lb_TlxGrid";
            this.lb_TlxGrid.Size = new System.Drawing.Size(120, 17);
            this.lb_TlxGrid.Text = "Import-Export(W):";
            // 
            // lb_MaxStr1
            // 
            this.lb_MaxStr1.Location = new System.Drawing.Point(8, 869);
            this.lb_MaxStr1.Name = "lb_MaxStr1";
            this.lb_MaxStr1.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr1.Text = "Str1";
            // 
            // lb_MaxStr2
            // 
            this.lb_MaxStr2.Location = new System.Drawing.Point(8, 887);
            this.lb_MaxStr2.Name = "lb_MaxStr2";
            this.lb_MaxStr2.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr2.Text = "Str2";
            // 
            // lb_MaxStr3
            // 
            this.lb_MaxStr3.Location = new System.Drawing.Point(8, 905);
            this.lb_MaxStr3.Name = "lb_MaxStr3";
            this.lb_MaxStr3.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr3.Text = "Str3";
            // 
            // lb_MaxStr4
            // 
            this.lb_MaxStr4.Location = new System.Drawing.Point(8, 923);
            this.lb_MaxStr4.Name = "lb_MaxStr4";
            this.lb_MaxStr4.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr4.Text = "Str4";
            // 
            // lb_MaxStr5
            // 
            this.lb_MaxStr5.Location = new System.Drawing.Point(8, 941);
            this.lb_MaxStr5.Name = "lb_MaxStr5";
            this.lb_MaxStr5.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr5.Text = "Str5";
            // 
            // lb_MaxStr6
            // 
            this.lb_MaxStr6.Location = new System.Drawing.Point(8, 959);
            this.lb_MaxStr6.Name = "lb_MaxStr6";
            this.lb_MaxStr6.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr6.Text = "Str6";
            // 
            // lb_MaxStr7
            // 
            this.lb_MaxStr7.Location = new System.Drawing.Point(8, 977);
            this.lb_MaxStr7.Name = "lb_MaxStr7";
            this.lb_MaxStr7.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr7.Text = "Str7";
            // 
            // lb_MaxStr8
            // 
            this.lb_MaxStr8.Location = new System.Drawing.Point(8, 995);
            this.lb_MaxStr8.Name = "lb_MaxStr8";
            this.lb_MaxStr8.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr8.Text = "Str8";
            // 
            // lb_MaxStr9
            // 
            this.lb_MaxStr9.Location = new System.Drawing.Point(8, 1013);
            this.lb_MaxStr9.Name = "lb_MaxStr9";
            this.lb_MaxStr9.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr9.Text = "Str9";
            // 
            // lb_MaxStr10
            // 
            this.lb_MaxStr10.Location = new System.Drawing.Point(8, 1031);
            this.lb_MaxStr10.Name = "lb_MaxStr10";
            this.lb_MaxStr10.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr10.Text = "Str10";
            // 
            // lb_MaxStr11
            // 
            this.lb_MaxStr11.Location = new System.Drawing.Point(8, 1049);
            this.lb_MaxStr11.Name = "lb_MaxStr11";
            this.lb_MaxStr11.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr11.Text = "Str11";
            // 
            // lb_MaxStr12
            // 
            this.lb_MaxStr12.Location = new System.Drawing.Point(8, 1067);
            this.lb_MaxStr12.Name = "lb_MaxStr12";
            this.lb_MaxStr12.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr12.Text = "Str12";
            // 
            // lb_MaxStr13
            // 
            this.lb_MaxStr13.Location = new System.Drawing.Point(8, 1085);
            this.lb_MaxStr13.Name = "lb_MaxStr13";
            this.lb_MaxStr13.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr13.Text = "Str13";
            // 
            // lb_MaxStr14
            // 
            this.lb_MaxStr14.Location = new System.Drawing.Point(8, 1103);
            this.lb_MaxStr14.Name = "lb_MaxStr14";
            this.lb_MaxStr14.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr14.Text = "Str14";
            // 
            // lb_MaxStr15
            // 
            this.lb_MaxStr15.Location = new System.Drawing.Point(8, 1121);
            this.lb_MaxStr15.Name = "lb_MaxStr15";
            this.lb_MaxStr15.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr15.Text = "Str15";
            // 
            // lb_MaxStr16
            // 
            this.lb_MaxStr16.Location = new System.Drawing.Point(8, 1139);
            this.lb_MaxStr16.Name = "lb_MaxStr16";
            this.lb_MaxStr16.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr16.Text = "Str16";
            // 
            // lb_MaxStr17
            // 
            this.lb_MaxStr17.Location = new System.Drawing.Point(388, 869);
            this.lb_MaxStr17.Name = "lb_MaxStr17";
            this.lb_MaxStr17.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr17.Text = "Str17";
            // 
            // lb_MaxStr18
            // 
            this.lb_MaxStr18.Location = new System.Drawing.Point(388, 887);
            this.lb_MaxStr18.Name = "lb_MaxStr18";
            this.lb_MaxStr18.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr18.Text = "Str18";
            // 
            // lb_MaxStr19
            // 
            this.lb_MaxStr19.Location = new System.Drawing.Point(388, 905);
            this.lb_MaxStr19.Name = "lb_MaxStr19";
            this.lb_MaxStr19.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr19.Text = "Str19";
            // 
            // lb_MaxStr20
            // 
            this.lb_MaxStr20.Location = new System.Drawing.Point(388, 923);
            this.lb_MaxStr20.Name = "lb_MaxStr20";
            this.lb_MaxStr20.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr20.Text = "Str20";
            // 
            // lb_MaxStr21
            // 
            this.lb_MaxStr21.Location = new System.Drawing.Point(388, 941);
            this.lb_MaxStr21.Name = "lb_MaxStr21";
            this.lb_MaxStr21.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr21.Text = "Str21";
            // 
            // lb_MaxStr22
            // 
            this.lb_MaxStr22.Location = new System.Drawing.Point(388, 959);
            this.lb_MaxStr22.Name = "lb_MaxStr22";
            this.lb_MaxStr22.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr22.Text = "Str22";
            // 
            // lb_MaxStr23
            // 
            this.lb_MaxStr23.Location = new System.Drawing.Point(388, 977);
            this.lb_MaxStr23.Name = "lb_MaxStr23";
            this.lb_MaxStr23.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr23.Text = "Str23";
            // 
            // lb_MaxStr24
            // 
            this.lb_MaxStr24.Location = new System.Drawing.Point(388, 995);
            this.lb_MaxStr24.Name = "lb_MaxStr24";
            this.lb_MaxStr24.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr24.Text = "Str24";
            // 
            // lb_MaxStr25
            // 
            this.lb_MaxStr25.Location = new System.Drawing.Point(388, 1013);
            this.lb_MaxStr25.Name = "lb_MaxStr25";
            this.lb_MaxStr25.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr25.Text = "Str25";
            // 
            // lb_MaxStr26
            // 
            this.lb_MaxStr26.Location = new System.Drawing.Point(388, 1031);
            this.lb_MaxStr26.Name = "lb_MaxStr26";
            this.lb_MaxStr26.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr26.Text = "Str26";
            // 
            // lb_MaxStr27
            // 
            this.lb_MaxStr27.Location = new System.Drawing.Point(388, 1049);
            this.lb_MaxStr27.Name = "lb_MaxStr27";
            this.lb_MaxStr27.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr27.Text = "Str27";
            // 
            // lb_MaxStr28
            // 
            this.lb_MaxStr28.Location = new System.Drawing.Point(388, 1067);
            this.lb_MaxStr28.Name = "lb_MaxStr28";
            this.lb_MaxStr28.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr28.Text = "Str28";
            // 
            // lb_MaxStr29
            // 
            this.lb_MaxStr29.Location = new System.Drawing.Point(388, 1085);
            this.lb_MaxStr29.Name = "lb_MaxStr29";
            this.lb_MaxStr29.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr29.Text = "Str29";
            // 
            // lb_MaxStr30
            // 
            this.lb_MaxStr30.Location = new System.Drawing.Point(388, 1103);
            this.lb_MaxStr30.Name = "lb_MaxStr30";
            this.lb_MaxStr30.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr30.Text = "Str30";
            // 
            // lb_MaxStr31
            // 
            this.lb_MaxStr31.Location = new System.Drawing.Point(388, 1121);
            this.lb_MaxStr31.Name = "lb_MaxStr31";
            this.lb_MaxStr31.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr31.Text = "Str31";
            // 
            // lb_MaxStr32
            // 
            this.lb_MaxStr32.Location = new System.Drawing.Point(388, 1139);
            this.lb_MaxStr32.Name = "lb_MaxStr32";
            this.lb_MaxStr32.Size = new System.Drawing.Size(54, 17);
            this.lb_MaxStr32.Text = "Str32";
            // 
            // lb_MaxAcR
            // 
            this.lb_MaxAcR.Location = new System.Drawing.Point(8, 36);
            this.lb_MaxAcR.Name = "lb_MaxAcR";
            this.lb_MaxAcR.Size = new System.Drawing.Size(38, 20);
            this.lb_MaxAcR.Text = "R";
            // 
            // lb_MaxAcS
            // 
            this.lb_MaxAcS.Location = new System.Drawing.Point(8, 56);
            this.lb_MaxAcS.Name = "lb_MaxAcS";
            this.lb_MaxAcS.Size = new System.Drawing.Size(38, 20);
            this.lb_MaxAcS.Text = "S";
            // 
            // lb_MaxAcT
            // 
            this.lb_MaxAcT.Location = new System.Drawing.Point(8, 76);
            this.lb_MaxAcT.Name = "lb_MaxAcT";
            this.lb_MaxAcT.Size = new System.Drawing.Size(38, 20);
            this.lb_MaxAcT.Text = "T";
            // 
            // lb_MaxPF
            // 
            this.lb_MaxPF.Location = new System.Drawing.Point(8, 155);
            this.lb_MaxPF.Name = "lb_MaxPF";
            this.lb_MaxPF.Size = new System.Drawing.Size(130, 20);
            this.lb_MaxPF.Text = "PF:";
            // 
            // lb_MaxPBus
            // 
            this.lb_MaxPBus.Location = new System.Drawing.Point(8, 18);
            this.lb_MaxPBus.Name = "lb_MaxPBus";
            this.lb_MaxPBus.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxPBus.Text = "PBus(V):";
            // 
            // lb_MaxNBus
            // 
            this.lb_MaxNBus.Location = new System.Drawing.Point(8, 39);
            this.lb_MaxNBus.Name = "lb_MaxNBus";
            this.lb_MaxNBus.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxNBus.Text = "NBus(V):";
            // 
            // lb_MaxBus
            // 
            this.lb_MaxBus.Location = new System.Drawing.Point(8, 60);
            this.lb_MaxBus.Name = "lb_MaxBus";
            this.lb_MaxBus.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxBus.Text = "Bus(V):";
            // 
            // lb_MaxIso
            // 
            this.lb_MaxIso.Location = new System.Drawing.Point(8, 81);
            this.lb_MaxIso.Name = "lb_MaxIso";
            this.lb_MaxIso.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxIso.Text = "ISO:";
            // 
            // lb_MaxTIpm
            // 
            this.lb_MaxTIpm.Location = new System.Drawing.Point(260, 18);
            this.lb_MaxTIpm.Name = "lb_MaxTIpm";
            this.lb_MaxTIpm.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxTIpm.Text = "IPM(℃):";
            // 
            // lb_MaxTBoost
            // 
            this.lb_MaxTBoost.Location = new System.Drawing.Point(260, 39);
            this.lb_MaxTBoost.Name = "lb_MaxTBoost";
            this.lb_MaxTBoost.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxTBoost.Text = "Boost(℃):";
            // 
            // lb_MaxTInv
            // 
            this.lb_MaxTInv.Location = new System.Drawing.Point(260, 60);
            this.lb_MaxTInv.Name = "lb_MaxTInv";
            this.lb_MaxTInv.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxTInv.Text = "Inv(℃):";
            // 
            // lb_MaxTResvd
            // 
            this.lb_MaxTResvd.Location = new System.Drawing.Point(260, 81);
            this.lb_MaxTResvd.Name = "lb_MaxTResvd";
            this.lb_MaxTResvd.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxTResvd.Text = "Resvd(℃):";
            // 
            // lb_MaxCtR
            // 
            this.lb_MaxCtR.Location = new System.Drawing.Point(98, 106);
            this.lb_MaxCtR.Name = "lb_MaxCtR";
            this.lb_MaxCtR.Size = new System.Drawing.Size(96, 20);
            this.lb_MaxCtR.Text = "R";
            // 
            // lb_MaxCtS
            // 
            this.lb_MaxCtS.Location = new System.Drawing.Point(198, 106);
            this.lb_MaxCtS.Name = "lb_MaxCtS";
            this.lb_MaxCtS.Size = new System.Drawing.Size(96, 20);
            this.lb_MaxCtS.Text = "S";
            // 
            // lb_MaxCtT
            // 
            this.lb_MaxCtT.Location = new System.Drawing.Point(298, 106);
            this.lb_MaxCtT.Name = "lb_MaxCtT";
            this.lb_MaxCtT.Size = new System.Drawing.Size(96, 20);
            this.lb_MaxCtT.Text = "T";
            // 
            // lb_MaxPidV
            // 
            this.lb_MaxPidV.Location = new System.Drawing.Point(420, 146);
            this.lb_MaxPidV.Name = "lb_MaxPidV";
            this.lb_MaxPidV.Size = new System.Drawing.Size(340, 20);
            this.lb_MaxPidV.Text = "PID1-15 Volt(V):";
            // 
            // lb_MaxCtI
            // 
            this.lb_MaxCtI.Location = new System.Drawing.Point(8, 126);
            this.lb_MaxCtI.Name = "lb_MaxCtI";
            this.lb_MaxCtI.Size = new System.Drawing.Size(88, 20);
            this.lb_MaxCtI.Text = "CT I";
            // 
            // lb_MaxCtQ
            // 
            this.lb_MaxCtQ.Location = new System.Drawing.Point(8, 146);
            this.lb_MaxCtQ.Name = "lb_MaxCtQ";
            this.lb_MaxCtQ.Size = new System.Drawing.Size(88, 20);
            this.lb_MaxCtQ.Text = "CT Q";
            // 
            // lb_MaxCtHarI
            // 
            this.lb_MaxCtHarI.Location = new System.Drawing.Point(8, 166);
            this.lb_MaxCtHarI.Name = "lb_MaxCtHarI";
            this.lb_MaxCtHarI.Size = new System.Drawing.Size(88, 20);
            this.lb_MaxCtHarI.Text = "CT HAR I";
            // 
            // lb_MaxCompQ
            // 
            this.lb_MaxCompQ.Location = new System.Drawing.Point(8, 186);
            this.lb_MaxCompQ.Name = "lb_MaxCompQ";
            this.lb_MaxCompQ.Size = new System.Drawing.Size(88, 20);
            this.lb_MaxCompQ.Text = "COMP Q";
            // 
            // lb_MaxCompHarI
            // 
            this.lb_MaxCompHarI.Location = new System.Drawing.Point(8, 206);
            this.lb_MaxCompHarI.Name = "lb_MaxCompHarI";
            this.lb_MaxCompHarI.Size = new System.Drawing.Size(88, 20);
            this.lb_MaxCompHarI.Text = "COMP HAR I";
            // 
            // lb_MaxSvg
            // 
            this.lb_MaxSvg.Location = new System.Drawing.Point(420, 126);
            this.lb_MaxSvg.Name = "lb_MaxSvg";
            this.lb_MaxSvg.Size = new System.Drawing.Size(100, 20);
            this.lb_MaxSvg.Text = "SVG status:";
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.plflow);
            this.panel14.Controls.Add(this.groupBox17);
            this.panel14.Controls.Add(this.SPHACInfo);
            this.panel14.Controls.Add(this.label417);
            this.panel14.Controls.Add(this.label425);
            this.panel14.Controls.Add(this.label426);
            this.panel14.Controls.Add(this.lb_SpaAcR);
            this.panel14.Controls.Add(this.label418);
            this.panel14.Controls.Add(this.label429);
            this.panel14.Controls.Add(this.label430);
            this.panel14.Controls.Add(this.label420);
            this.panel14.Controls.Add(this.label416);
            this.panel14.Controls.Add(this.label421);
            this.panel14.Controls.Add(this.label422);
            this.panel14.Controls.Add(this.label434);
            this.panel14.Controls.Add(this.label433);
            this.panel14.Controls.Add(this.label435);
            this.panel14.Controls.Add(this.label436);
            this.panel14.Controls.Add(this.label332);
            this.panel14.Controls.Add(this.label331);
            this.panel14.Controls.Add(this.label378);
            this.panel14.Controls.Add(this.label363);
            this.panel14.Controls.Add(this.label423);
            this.panel14.Controls.Add(this.label424);
            this.panel14.Controls.Add(this.lb_SpaPload);
            this.panel14.Controls.Add(this.label355);
            this.panel14.Controls.Add(this.lb_SpaPgrid);
            this.panel14.Controls.Add(this.label438);
            this.panel14.Controls.Add(this.groupBox20);
            this.panel14.Controls.Add(this.groupBox21);
            this.panel14.Controls.Add(this.groupBox31);
            this.panel14.Controls.Add(this.groupBox18);
            this.panel14.Controls.Add(this.groupBox_SPHElectric);
            this.panel14.AutoScroll = true;
            this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel14.Visible = false;
            this.panel14.Name = "panel14";
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.tableLayoutPanel32);
            this.panel17.Controls.Add(this.groupBox24);
            this.panel17.Controls.Add(this.groupBox28);
            this.panel17.Controls.Add(this.groupBox29);
            this.panel17.Controls.Add(this.groupBox25);
            this.panel17.Controls.Add(this.groupBox27);
            this.panel17.Controls.Add(this.groupBox23);
            this.panel17.Controls.Add(this.tableLayoutPanel9);
            this.panel17.AutoScroll = true;
            this.panel17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel17.Visible = false;
            this.panel17.Name = "panel17";
            // 
            // panel18
            // 
            this.panel18.AutoScroll = true;
            this.panel18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel18.Visible = false;
            this.panel18.Name = "panel18";
            // 
            // panel22
            // 
            this.panel22.Controls.Add(this.labelHistorySN);
            this.panel22.Controls.Add(this.comboBox17);
            this.panel22.Controls.Add(this.labelHistoryDate);
            this.panel22.Controls.Add(this.dateTimePicker3);
            this.panel22.Controls.Add(this.button47);
            this.panel22.Controls.Add(this.button48);
            this.panel22.Controls.Add(this.button49);
            this.panel22.Controls.Add(this.button50);
            this.panel22.Controls.Add(this.button41);
            this.panel22.Controls.Add(this.checkBox63);
            this.panel22.Controls.Add(this.checkBox64);
            this.panel22.Controls.Add(this.checkBox65);
            this.panel22.Controls.Add(this.checkBox66);
            this.panel22.Controls.Add(this.checkBox67);
            this.panel22.Controls.Add(this.checkBox68);
            this.panel22.Controls.Add(this.label668);
            this.panel22.Controls.Add(this.label667);
            this.panel22.Controls.Add(this.chart1);
            this.panel22.Controls.Add(this.chart2);
            this.panel22.AutoScroll = true;
            this.panel22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel22.Visible = false;
            this.panel22.Name = "panel22";
            // 
            // labelHistorySN
            // 
            this.labelHistorySN.Location = new System.Drawing.Point(5, 10);
            this.labelHistorySN.Name = "labelHistorySN";
            this.labelHistorySN.Size = new System.Drawing.Size(40, 20);
            this.labelHistorySN.Text = "SN:";
            // 
            // labelHistoryDate
            // 
            this.labelHistoryDate.Location = new System.Drawing.Point(215, 10);
            this.labelHistoryDate.Name = "labelHistoryDate";
            this.labelHistoryDate.Size = new System.Drawing.Size(40, 20);
            this.labelHistoryDate.Text = "Date:";
            // 
            // panel23
            // 
            this.panel23.Controls.Add(this.labelRunDataSN);
            this.panel23.Controls.Add(this.comboBox18);
            this.panel23.Controls.Add(this.labelRunDataStart);
            this.panel23.Controls.Add(this.dateTimePicker1);
            this.panel23.Controls.Add(this.labelRunDataEnd);
            this.panel23.Controls.Add(this.dateTimePicker2);
            this.panel23.Controls.Add(this.button52);
            this.panel23.Controls.Add(this.button54);
            this.panel23.Controls.Add(this.dataGridView1);
            this.panel23.AutoScroll = true;
            this.panel23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel23.Visible = false;
            this.panel23.Name = "panel23";
            // 
            // labelRunDataSN
            // 
            this.labelRunDataSN.Location = new System.Drawing.Point(5, 10);
            this.labelRunDataSN.Name = "labelRunDataSN";
            this.labelRunDataSN.Size = new System.Drawing.Size(40, 20);
            this.labelRunDataSN.Text = "SN:";
            // 
            // labelRunDataStart
            // 
            this.labelRunDataStart.Location = new System.Drawing.Point(215, 10);
            this.labelRunDataStart.Name = "labelRunDataStart";
            this.labelRunDataStart.Size = new System.Drawing.Size(40, 20);
            this.labelRunDataStart.Text = "Start:";
            // 
            // labelRunDataEnd
            // 
            this.labelRunDataEnd.Location = new System.Drawing.Point(415, 10);
            this.labelRunDataEnd.Name = "labelRunDataEnd";
            this.labelRunDataEnd.Size = new System.Drawing.Size(35, 20);
            this.labelRunDataEnd.Text = "End:";
            // 
            // panel25
            // 
            this.panel25.Controls.Add(this.checkBox69);
            this.panel25.Controls.Add(this.checkBox70);
            this.panel25.Controls.Add(this.checkBox71);
            this.panel25.Controls.Add(this.checkBox72);
            this.panel25.Controls.Add(this.checkBox73);
            this.panel25.Controls.Add(this.checkBox74);
            this.panel25.Controls.Add(this.checkBox75);
            this.panel25.Controls.Add(this.checkBox76);
            this.panel25.Controls.Add(this.checkBox77);
            this.panel25.Controls.Add(this.checkBox78);
            this.panel25.Controls.Add(this.checkBox79);
            this.panel25.Controls.Add(this.checkBox80);
            this.panel25.Controls.Add(this.checkBox81);
            this.panel25.Controls.Add(this.label705);
            this.panel25.Controls.Add(this.label706);
            this.panel25.Controls.Add(this.label707);
            this.panel25.Controls.Add(this.label708);
            this.panel25.Controls.Add(this.label709);
            this.panel25.AutoScroll = true;
            this.panel25.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel25.Visible = false;
            this.panel25.Name = "panel25";
            // 
            // panel26
            // 
            this.panel26.Controls.Add(this.button56);
            this.panel25.Controls.Add(this.button57);
            this.panel26.Controls.Add(this.button59);
            this.panel26.Controls.Add(this.btn_ExportEnergy);
            this.panel26.Controls.Add(this.button60);
            this.panel26.Controls.Add(this.button61);
            this.panel25.Controls.Add(this.label684);
            this.groupBox33.Controls.Add(this.label711);
            this.groupBox33.Controls.Add(this.label712);
            this.panel26.Controls.Add(this.label714);
            this.panel26.Controls.Add(this.label_EnergyDateT);
            this.panel26.Controls.Add(this.label_EnergyTotalT);
            this.panel26.Controls.Add(this.label715);
            this.groupBox33.Controls.Add(this.label718);
            this.groupBox33.Controls.Add(this.label719);
            this.groupBox33.Controls.Add(this.label720);
            this.groupBox33.Controls.Add(this.label721);
            this.groupBox33.Controls.Add(this.label722);
            this.groupBox33.Controls.Add(this.label723);
            this.panel26.Controls.Add(this.label726);
            this.panel25.Controls.Add(this.label727);
            this.panel25.Controls.Add(this.label728);
            this.panel25.Controls.Add(this.label729);
            this.groupBox33.Controls.Add(this.label730);
            this.groupBox33.Controls.Add(this.label731);
            this.groupBox33.Controls.Add(this.label732);
            this.groupBox33.Controls.Add(this.label733);
            this.groupBox33.Controls.Add(this.label734);
            this.groupBox33.Controls.Add(this.label735);
            this.panel25.Controls.Add(this.label736);
            this.panel25.Controls.Add(this.label737);
            this.panel26.AutoScroll = true;
            this.panel26.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel26.Visible = false;
            this.panel26.Name = "panel26";
            // 
            // panel27
            // 
            this.panel27.Controls.Add(this.radioButtonAFFT);
            this.panel27.Controls.Add(this.radioButtonAStrength);
            this.panel27.Controls.Add(this.radioButtonBStrength);
            this.panel27.Controls.Add(this.radioButton4);
            this.panel27.AutoScroll = true;
            this.panel27.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel27.Visible = false;
            this.panel27.Name = "panel27";
            // 
            // panel28
            // 
            this.panel28.Controls.Add(this.button7);
            this.panel28.Controls.Add(this.button65);
            this.panel28.Controls.Add(this.dataGridView3);
            this.panel28.AutoScroll = true;
            this.panel28.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel28.Visible = false;
            this.panel28.Name = "panel28";
            // 
            // panel30
            // 
            this.panel30.AutoScroll = true;
            this.panel30.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel30.Visible = false;
            this.panel30.Name = "panel30";
            // 
            // panel31
            // 
            this.panel31.Controls.Add(this.label898);
            this.panel31.Controls.Add(this.comboBox22);
            this.panel31.Controls.Add(this.textBox68);
            this.panel31.Controls.Add(this.BtnsetCorrection);
            this.panel31.Controls.Add(this.label551);
            this.panel31.AutoScroll = true;
            this.panel31.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel31.Visible = false;
            this.panel31.Name = "panel31";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.BtnConfigSet);
            this.panel4.Controls.Add(this.BtnParaInfo);
            this.panel4.Controls.Add(this.emsUi1);
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Controls.Add(this.groupBox10);
            this.panel4.Controls.Add(this.groupBox11);
            this.panel4.Controls.Add(this.groupBox12);
            this.panel4.Controls.Add(this.groupBox13);
            this.panel4.Controls.Add(this.groupBox14);
            this.panel4.Controls.Add(this.groupBox15);
            this.panel4.Controls.Add(this.groupBox16);
            this.panel4.Controls.Add(this.groupBox19);
            this.panel4.Controls.Add(this.groupBox2);
            this.panel4.Controls.Add(this.groupBox26);
            this.panel4.Controls.Add(this.groupBox3);
            this.panel4.Controls.Add(this.groupBox30);
            this.panel4.Controls.Add(this.groupBox4);
            this.panel4.Controls.Add(this.groupBox5);
            this.panel4.Controls.Add(this.groupBox6);
            this.panel4.Controls.Add(this.groupBox7);
            this.panel4.Controls.Add(this.groupBox8);
            this.panel4.Controls.Add(this.groupBox9);
            this.panel4.Controls.Add(this.label153);
            this.panel4.Controls.Add(this.label154);
            this.panel4.Controls.Add(this.label155);
            this.panel4.Controls.Add(this.label156);
            this.panel4.Controls.Add(this.label374);
            this.panel4.Controls.Add(this.label379);
            this.panel4.Controls.Add(this.label381);
            this.panel4.Controls.Add(this.label419);
            this.panel4.Controls.Add(this.label439);
            this.panel4.Controls.Add(this.label485);
            this.panel4.Controls.Add(this.label488);
            this.panel4.Controls.Add(this.label493);
            this.panel4.Controls.Add(this.label494);
            this.panel4.Controls.Add(this.label524);
            this.panel4.Controls.Add(this.label525);
            this.panel4.Controls.Add(this.label526);
            this.panel4.Controls.Add(this.label527);
            this.panel4.Controls.Add(this.label528);
            this.panel4.Controls.Add(this.label529);
            this.panel4.Controls.Add(this.label530);
            this.panel4.Controls.Add(this.label531);
            this.groupBox23.Controls.Add(this.label532);
            this.groupBox23.Controls.Add(this.label533);
            this.groupBox23.Controls.Add(this.label534);
            this.groupBox23.Controls.Add(this.label535);
            this.groupBox23.Controls.Add(this.label536);
            this.groupBox23.Controls.Add(this.label537);
            this.groupBox23.Controls.Add(this.label538);
            this.groupBox23.Controls.Add(this.label539);
            this.panel4.Controls.Add(this.label544);
            this.panel4.Controls.Add(this.label545);
            this.panel4.Controls.Add(this.label546);
            this.panel4.Controls.Add(this.label547);
            this.panel4.Controls.Add(this.label548);
            this.panel4.Controls.Add(this.label549);
            this.panel4.Controls.Add(this.label550);
            this.panel4.Controls.Add(this.label612);
            this.panel4.Controls.Add(this.label681);
            this.panel4.Controls.Add(this.label682);
            this.panel4.Controls.Add(this.label683);
            this.panel4.Controls.Add(this.labelBMSan1);
            this.panel4.Controls.Add(this.labelBMSat1);
            this.panel4.Controls.Add(this.labelBMSdccur1);
            this.panel4.Controls.Add(this.labelBMSdcsoc1);
            this.panel4.Controls.Add(this.labelBMSdcsoh1);
            this.panel4.Controls.Add(this.labelBMSdcvol1);
            this.panel4.Controls.Add(this.labelBMSpackCur1);
            this.panel4.Controls.Add(this.labelBMSpackDsoc1);
            this.panel4.Controls.Add(this.labelBMSpackSoc1);
            this.panel4.Controls.Add(this.labelBMSpackSoh1);
            this.panel4.Controls.Add(this.labelBMSpackVol1);
            this.panel4.Controls.Add(this.labelSTSCurr);
            this.panel4.Controls.Add(this.labelTop);
            this.panel4.Controls.Add(this.label_ACChargeEnable);
            this.panel4.Controls.Add(this.label_ReActPowerTitle);
            this.panel4.Controls.Add(this.label_ReActPower);
            this.panel4.Controls.Add(this.label_STSVolt);
            this.panel4.Controls.Add(this.label_dspSoftDebugVersionTitle);
            this.panel4.Controls.Add(this.labelright);
            this.panel4.Controls.Add(this.lb_PF);
            this.panel4.Controls.Add(this.lb_hz);
            this.panel4.Controls.Add(this.lb_load);
            this.panel4.Controls.Add(this.lb_output);
            this.panel4.Controls.Add(this.lb_rs);
            this.panel4.Controls.Add(this.lb_rt);
            this.panel4.Controls.Add(this.lb_rv);
            this.panel4.Controls.Add(this.lb_statusHead);
            this.panel4.Controls.Add(this.panel21);
            this.panel4.Controls.Add(this.panel_ModualInfo);
            this.panel4.Controls.Add(this.panel_sph_pv3);
            this.panel4.Controls.Add(this.pl_ComboboxSlave);
            this.panel4.Controls.Add(this.pl_pv1);
            this.panel4.Controls.Add(this.pl_pv2);
            this.panel4.Controls.Add(this.tableLayoutPanel24);
            this.panel4.Controls.Add(this.tableLayoutPanel_AC_Outgrid);
            this.panel4.Controls.Add(this.txtOutputVoltageL2_N);
            this.panel4.Controls.Add(this.uC_MultiCbbProductSetting);
            this.panel4.Controls.Add(this.uC_SystemInformationSet1);
            this.panel4.Controls.Add(this.Btn_openRecordFileLog);
            this.panel4.AutoScroll = true;
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // 
            // panel6
            // 
            this.panel6.AutoScroll = true;
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Visible = false;
            this.panel6.Name = "panel6";
            // 
            // panel7
            // 
            this.panel7.AutoScroll = true;
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Visible = false;
            this.panel7.Name = "panel7";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.uC_MultiCbbModbusSend);
            this.panel8.Controls.Add(this.textBox4);
            this.panel8.Controls.Add(this.button11);
            this.panel8.Controls.Add(this.button9);
            this.panel8.Controls.Add(this.button_NotSetBaud);
            this.panel8.Controls.Add(this.button_UpdateWithClearSysInfo);
            this.panel8.Controls.Add(this.checkBox_ClearSysInfo);
            this.panel8.Controls.Add(this.comboBox23);
            this.panel8.Controls.Add(this.checkBox103);
            this.panel8.Controls.Add(this.checkBox_updatetips);
            this.panel8.Controls.Add(this.checkBox_VisibleDiffcode);
            this.panel8.Controls.Add(this.checkBox_UpdateDiff);
            this.panel8.Controls.Add(this.label162);
            this.panel8.Controls.Add(this.label161);
            this.panel8.Controls.Add(this.label157);
            this.panel8.Controls.Add(this.label163);
            this.panel8.Controls.Add(this.label158);
            this.panel8.Controls.Add(this.label159);
            this.panel8.Controls.Add(this.panel_DiffCode);
            this.panel8.AutoScroll = true;
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Visible = false;
            this.panel8.Name = "panel8";
            // 
            // groupBox_SPHElectric: a fixed box for pl_SPH_Electric, which IniPanel docks to fill its parent
            // 
            this.groupBox_SPHElectric.Controls.Add(this.pl_SPH_Electric);
            this.groupBox_SPHElectric.Location = new System.Drawing.Point(5, 600);
            this.groupBox_SPHElectric.Name = "groupBox_SPHElectric";
            this.groupBox_SPHElectric.Size = new System.Drawing.Size(765, 900);
            // 
            // groupBox_SPHDebug
            // 
            this.groupBox_SPHDebug.Controls.Add(this.pl_sphdebugmodel);
            this.groupBox_SPHDebug.Location = new System.Drawing.Point(10, 240);
            this.groupBox_SPHDebug.Name = "groupBox_SPHDebug";
            this.groupBox_SPHDebug.Size = new System.Drawing.Size(600, 300);
            this.groupBox_SPHDebug.Text = "SPH debug";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.label172);
            this.panel9.Controls.Add(this.textBox35_sn);
            this.panel9.Controls.Add(this.label173);
            this.panel9.Controls.Add(this.textBox_mode);
            this.panel9.Controls.Add(this.comboBox16);
            this.panel9.Controls.Add(this.button13);
            this.panel9.Controls.Add(this.btn_read);
            this.panel9.Controls.Add(this.label165);
            this.panel9.Controls.Add(this.label666);
            this.panel9.Controls.Add(this.label168);
            this.panel9.Controls.Add(this.label166);
            this.panel9.Controls.Add(this.label174);
            this.panel9.Controls.Add(this.label171);
            this.panel9.Controls.Add(this.label169);
            this.panel9.Controls.Add(this.label167);
            this.panel9.Controls.Add(this.label175);
            this.panel9.Controls.Add(this.label170);
            this.panel9.Controls.Add(this.groupBox_SPHDebug);
            this.panel9.Controls.Add(this.uC_MultiCbb_SPHdebug);
            this.panel9.Controls.Add(this.btn_sphDebugSet);
            this.panel9.Controls.Add(this.lb_SPHDebugResult);
            this.panel9.AutoScroll = true;
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Visible = false;
            this.panel9.Name = "panel9";
            // 
            // pl_Paraconfig
            // 
            this.pl_Paraconfig.AutoScroll = true;
            this.pl_Paraconfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_Paraconfig.Visible = false;
            this.pl_Paraconfig.Name = "pl_Paraconfig";
            // 
            // pl_RecordFile
            // 
            this.pl_RecordFile.AutoScroll = true;
            this.pl_RecordFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_RecordFile.Visible = false;
            this.pl_RecordFile.Name = "pl_RecordFile";
            // 
            // pl_SPHDebug
            // 
            this.pl_SPHDebug.AutoScroll = true;
            this.pl_SPHDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_SPHDebug.Visible = false;
            this.pl_SPHDebug.Name = "pl_SPHDebug";
            // 
            // pl_SetConfig
            // 
            this.pl_SetConfig.AutoScroll = true;
            this.pl_SetConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_SetConfig.Visible = false;
            this.pl_SetConfig.Name = "pl_SetConfig";
            // 
            // pl_autoTest
            // 
            this.pl_autoTest.Controls.Add(this.label160);
            this.pl_autoTest.Controls.Add(this.label20);
            this.pl_autoTest.Controls.Add(this.label21);
            this.groupBox7.Controls.Add(this.label22);
            this.groupBox7.Controls.Add(this.label23);
            this.groupBox7.Controls.Add(this.label24);
            this.pl_autoTest.Controls.Add(this.label25);
            this.pl_autoTest.Controls.Add(this.label26);
            this.pl_autoTest.Controls.Add(this.label27);
            this.pl_autoTest.Controls.Add(this.label28);
            this.pl_autoTest.Controls.Add(this.label29);
            this.pl_autoTest.Controls.Add(this.label30);
            this.pl_autoTest.Controls.Add(this.label31);
            this.pl_autoTest.Controls.Add(this.label32);
            this.pl_autoTest.Controls.Add(this.label33);
            this.pl_autoTest.Controls.Add(this.label35);
            this.pl_autoTest.Controls.Add(this.label36);
            this.pl_autoTest.Controls.Add(this.label37);
            this.pl_autoTest.Controls.Add(this.label39);
            this.pl_autoTest.Controls.Add(this.label40);
            this.pl_autoTest.Controls.Add(this.label41);
            this.pl_autoTest.Controls.Add(this.label42);
            this.pl_autoTest.Controls.Add(this.label43);
            this.pl_autoTest.Controls.Add(this.label44);
            this.pl_autoTest.Controls.Add(this.label46);
            this.groupBox7.Controls.Add(this.label47);
            this.groupBox7.Controls.Add(this.label48);
            this.groupBox7.Controls.Add(this.label49);
            this.groupBox7.Controls.Add(this.label50);
            this.groupBox7.Controls.Add(this.label51);
            this.groupBox7.Controls.Add(this.label52);
            this.groupBox7.Controls.Add(this.label53);
            this.pl_autoTest.AutoScroll = true;
            this.pl_autoTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_autoTest.Visible = false;
            this.pl_autoTest.Name = "pl_autoTest";
            // 
            // pl_historyDataRecord
            // 
            this.pl_historyDataRecord.AutoScroll = true;
            this.pl_historyDataRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_historyDataRecord.Visible = false;
            this.pl_historyDataRecord.Name = "pl_historyDataRecord";
            // 
            // pl_safetyPara
            // 
            this.pl_safetyPara.Controls.Add(this.Spc_safetyPara);
            this.pl_safetyPara.AutoScroll = true;
            this.pl_safetyPara.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_safetyPara.Visible = false;
            this.pl_safetyPara.Name = "pl_safetyPara";
            // 
            // groupBox_TimePeriod9
            // 
            this.groupBox_TimePeriod9.Controls.Add(this.checkBox23);
            this.groupBox_TimePeriod9.Controls.Add(this.textBox36);
            this.groupBox_TimePeriod9.Controls.Add(this.textBox37);
            this.groupBox_TimePeriod9.Controls.Add(this.comboBox15);
            this.groupBox_TimePeriod9.Controls.Add(this.checkBox22);
            this.groupBox_TimePeriod9.Controls.Add(this.checkBox94);
            this.groupBox_TimePeriod9.Controls.Add(this.checkBox112);
            this.groupBox_TimePeriod9.Controls.Add(this.button31);
            this.groupBox_TimePeriod9.Location = new System.Drawing.Point(5, 438);
            this.groupBox_TimePeriod9.Name = "groupBox_TimePeriod9";
            this.groupBox_TimePeriod9.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod9.Text = "Period 9";
            // 
            // groupBox_TimePeriod8
            // 
            this.groupBox_TimePeriod8.Controls.Add(this.checkBox21);
            this.groupBox_TimePeriod8.Controls.Add(this.textBox32);
            this.groupBox_TimePeriod8.Controls.Add(this.textBox33);
            this.groupBox_TimePeriod8.Controls.Add(this.comboBox14);
            this.groupBox_TimePeriod8.Controls.Add(this.checkBox20);
            this.groupBox_TimePeriod8.Controls.Add(this.checkBox93);
            this.groupBox_TimePeriod8.Controls.Add(this.checkBox111);
            this.groupBox_TimePeriod8.Controls.Add(this.button30);
            this.groupBox_TimePeriod8.Location = new System.Drawing.Point(5, 390);
            this.groupBox_TimePeriod8.Name = "groupBox_TimePeriod8";
            this.groupBox_TimePeriod8.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod8.Text = "Period 8";
            // 
            // groupBox_TimePeriod7
            // 
            this.groupBox_TimePeriod7.Controls.Add(this.checkBox19);
            this.groupBox_TimePeriod7.Controls.Add(this.textBox30);
            this.groupBox_TimePeriod7.Controls.Add(this.textBox31);
            this.groupBox_TimePeriod7.Controls.Add(this.comboBox13);
            this.groupBox_TimePeriod7.Controls.Add(this.checkBox18);
            this.groupBox_TimePeriod7.Controls.Add(this.checkBox92);
            this.groupBox_TimePeriod7.Controls.Add(this.checkBox110);
            this.groupBox_TimePeriod7.Controls.Add(this.button29);
            this.groupBox_TimePeriod7.Location = new System.Drawing.Point(5, 342);
            this.groupBox_TimePeriod7.Name = "groupBox_TimePeriod7";
            this.groupBox_TimePeriod7.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod7.Text = "Period 7";
            // 
            // groupBox_TimePeriod6
            // 
            this.groupBox_TimePeriod6.Controls.Add(this.checkBox17);
            this.groupBox_TimePeriod6.Controls.Add(this.textBox28);
            this.groupBox_TimePeriod6.Controls.Add(this.textBox29);
            this.groupBox_TimePeriod6.Controls.Add(this.comboBox12);
            this.groupBox_TimePeriod6.Controls.Add(this.checkBox16);
            this.groupBox_TimePeriod6.Controls.Add(this.checkBox91);
            this.groupBox_TimePeriod6.Controls.Add(this.checkBox109);
            this.groupBox_TimePeriod6.Controls.Add(this.button28);
            this.groupBox_TimePeriod6.Location = new System.Drawing.Point(5, 294);
            this.groupBox_TimePeriod6.Name = "groupBox_TimePeriod6";
            this.groupBox_TimePeriod6.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod6.Text = "Period 6";
            // 
            // groupBox_TimePeriod5
            // 
            this.groupBox_TimePeriod5.Controls.Add(this.checkBox15);
            this.groupBox_TimePeriod5.Controls.Add(this.textBox26);
            this.groupBox_TimePeriod5.Controls.Add(this.textBox27);
            this.groupBox_TimePeriod5.Controls.Add(this.comboBox11);
            this.groupBox_TimePeriod5.Controls.Add(this.checkBox14);
            this.groupBox_TimePeriod5.Controls.Add(this.checkBox90);
            this.groupBox_TimePeriod5.Controls.Add(this.checkBox108);
            this.groupBox_TimePeriod5.Controls.Add(this.button27);
            this.groupBox_TimePeriod5.Location = new System.Drawing.Point(5, 246);
            this.groupBox_TimePeriod5.Name = "groupBox_TimePeriod5";
            this.groupBox_TimePeriod5.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod5.Text = "Period 5";
            // 
            // groupBox_TimePeriod4
            // 
            this.groupBox_TimePeriod4.Controls.Add(this.checkBox13);
            this.groupBox_TimePeriod4.Controls.Add(this.textBox24);
            this.groupBox_TimePeriod4.Controls.Add(this.textBox25);
            this.groupBox_TimePeriod4.Controls.Add(this.comboBox10);
            this.groupBox_TimePeriod4.Controls.Add(this.checkBox12);
            this.groupBox_TimePeriod4.Controls.Add(this.checkBox89);
            this.groupBox_TimePeriod4.Controls.Add(this.checkBox107);
            this.groupBox_TimePeriod4.Controls.Add(this.button26);
            this.groupBox_TimePeriod4.Location = new System.Drawing.Point(5, 198);
            this.groupBox_TimePeriod4.Name = "groupBox_TimePeriod4";
            this.groupBox_TimePeriod4.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod4.Text = "Period 4";
            // 
            // groupBox_TimePeriod3
            // 
            this.groupBox_TimePeriod3.Controls.Add(this.checkBox11);
            this.groupBox_TimePeriod3.Controls.Add(this.textBox22);
            this.groupBox_TimePeriod3.Controls.Add(this.textBox23);
            this.groupBox_TimePeriod3.Controls.Add(this.comboBox9);
            this.groupBox_TimePeriod3.Controls.Add(this.checkBox10);
            this.groupBox_TimePeriod3.Controls.Add(this.checkBox88);
            this.groupBox_TimePeriod3.Controls.Add(this.checkBox106);
            this.groupBox_TimePeriod3.Controls.Add(this.button25);
            this.groupBox_TimePeriod3.Location = new System.Drawing.Point(5, 150);
            this.groupBox_TimePeriod3.Name = "groupBox_TimePeriod3";
            this.groupBox_TimePeriod3.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod3.Text = "Period 3";
            // 
            // groupBox_TimePeriod2
            // 
            this.groupBox_TimePeriod2.Controls.Add(this.checkBox9);
            this.groupBox_TimePeriod2.Controls.Add(this.textBox20);
            this.groupBox_TimePeriod2.Controls.Add(this.textBox21);
            this.groupBox_TimePeriod2.Controls.Add(this.comboBox8);
            this.groupBox_TimePeriod2.Controls.Add(this.checkBox8);
            this.groupBox_TimePeriod2.Controls.Add(this.checkBox87);
            this.groupBox_TimePeriod2.Controls.Add(this.checkBox105);
            this.groupBox_TimePeriod2.Controls.Add(this.button24);
            this.groupBox_TimePeriod2.Location = new System.Drawing.Point(5, 102);
            this.groupBox_TimePeriod2.Name = "groupBox_TimePeriod2";
            this.groupBox_TimePeriod2.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod2.Text = "Period 2";
            // 
            // groupBox_TimePeriod1
            // 
            this.groupBox_TimePeriod1.Controls.Add(this.checkBox6);
            this.groupBox_TimePeriod1.Controls.Add(this.textBox18);
            this.groupBox_TimePeriod1.Controls.Add(this.textBox19);
            this.groupBox_TimePeriod1.Controls.Add(this.comboBox7);
            this.groupBox_TimePeriod1.Controls.Add(this.checkBox7);
            this.groupBox_TimePeriod1.Controls.Add(this.checkBox86);
            this.groupBox_TimePeriod1.Controls.Add(this.checkBox104);
            this.groupBox_TimePeriod1.Controls.Add(this.button23);
            this.groupBox_TimePeriod1.Location = new System.Drawing.Point(5, 54);
            this.groupBox_TimePeriod1.Name = "groupBox_TimePeriod1";
            this.groupBox_TimePeriod1.Size = new System.Drawing.Size(720, 46);
            this.groupBox_TimePeriod1.Text = "Period 1";
            // 
            // label_TimeStart
            // 
            this.label_TimeStart.Location = new System.Drawing.Point(80, 36);
            this.label_TimeStart.Name = "label_TimeStart";
            this.label_TimeStart.Size = new System.Drawing.Size(60, 18);
            this.label_TimeStart.Text = "Start";
            // 
            // label_TimeEnd
            // 
            this.label_TimeEnd.Location = new System.Drawing.Point(145, 36);
            this.label_TimeEnd.Name = "label_TimeEnd";
            this.label_TimeEnd.Size = new System.Drawing.Size(60, 18);
            this.label_TimeEnd.Text = "End";
            // 
            // label_TimeMode
            // 
            this.label_TimeMode.Location = new System.Drawing.Point(210, 36);
            this.label_TimeMode.Name = "label_TimeMode";
            this.label_TimeMode.Size = new System.Drawing.Size(150, 18);
            this.label_TimeMode.Text = "Mode";
            // 
            // panel_TimePeriods
            // 
            this.panel_TimePeriods.Controls.Add(this.radioButton5);
            this.panel_TimePeriods.Controls.Add(this.radioButton6);
            this.panel_TimePeriods.Controls.Add(this.comboBox20);
            this.panel_TimePeriods.Controls.Add(this.button32);
            this.panel_TimePeriods.Controls.Add(this.label241);
            this.panel_TimePeriods.Controls.Add(this.label864);
            this.panel_TimePeriods.Controls.Add(this.label575);
            this.panel_TimePeriods.Controls.Add(this.label_TimeStart);
            this.panel_TimePeriods.Controls.Add(this.label_TimeEnd);
            this.panel_TimePeriods.Controls.Add(this.label_TimeMode);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod1);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod2);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod3);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod4);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod5);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod6);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod7);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod8);
            this.panel_TimePeriods.Controls.Add(this.groupBox_TimePeriod9);
            this.panel_TimePeriods.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_TimePeriods.Name = "panel_TimePeriods";
            this.panel_TimePeriods.Size = new System.Drawing.Size(730, 490);
            // 
            // pl_timeSetting
            // 
            this.pl_timeSetting.AutoScroll = true;
            this.pl_timeSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_timeSetting.Visible = false;
            this.pl_timeSetting.Name = "pl_timeSetting";
            // 
            // Spc_safetyPara
            // 
            this.Spc_safetyPara.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spc_safetyPara.Name = "Spc_safetyPara";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(5, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(100, 28);
            this.button2.TabIndex = 0;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button34
            // 
            this.button34.Location = new System.Drawing.Point(405, 0);
            this.button34.Name = "button34";
            this.button34.Size = new System.Drawing.Size(100, 28);
            this.button34.TabIndex = 1;
            this.button34.Text = "Set";
            this.button34.UseVisualStyleBackColor = true;
            this.button34.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button36
            // 
            this.button36.Location = new System.Drawing.Point(405, 0);
            this.button36.Name = "button36";
            this.button36.Size = new System.Drawing.Size(100, 28);
            this.button36.TabIndex = 2;
            this.button36.Text = "Set";
            this.button36.UseVisualStyleBackColor = true;
            this.button36.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button37
            // 
            this.button37.Location = new System.Drawing.Point(405, 0);
            this.button37.Name = "button37";
            this.button37.Size = new System.Drawing.Size(100, 28);
            this.button37.TabIndex = 3;
            this.button37.Text = "Set";
            this.button37.UseVisualStyleBackColor = true;
            this.button37.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button38
            // 
            this.button38.Location = new System.Drawing.Point(365, 212);
            this.button38.Name = "button38";
            this.button38.Size = new System.Drawing.Size(160, 28);
            this.button38.TabIndex = 4;
            this.button38.Text = "Period 3: Read / Set";
            this.button38.UseVisualStyleBackColor = true;
            this.button38.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button39
            // 
            this.button39.Location = new System.Drawing.Point(365, 182);
            this.button39.Name = "button39";
            this.button39.Size = new System.Drawing.Size(160, 28);
            this.button39.TabIndex = 5;
            this.button39.Text = "Period 2: Read / Set";
            this.button39.UseVisualStyleBackColor = true;
            this.button39.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button40
            // 
            this.button40.Location = new System.Drawing.Point(365, 152);
            this.button40.Name = "button40";
            this.button40.Size = new System.Drawing.Size(160, 28);
            this.button40.TabIndex = 6;
            this.button40.Text = "Period 1: Read / Set";
            this.button40.UseVisualStyleBackColor = true;
            this.button40.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button41
            // 
            this.button41.Location = new System.Drawing.Point(680, 4);
            this.button41.Name = "button41";
            this.button41.Size = new System.Drawing.Size(100, 28);
            this.button41.TabIndex = 7;
            this.button41.Text = "button41";
            this.button41.UseVisualStyleBackColor = true;
            this.button41.Click += new System.EventHandler(this.button41_Click);
            // 
            // button62
            // 
            this.button62.Location = new System.Drawing.Point(415, 101);
            this.button62.Name = "button62";
            this.button62.Size = new System.Drawing.Size(100, 28);
            this.button62.TabIndex = 8;
            this.button62.Text = "Read / Set";
            this.button62.UseVisualStyleBackColor = true;
            this.button62.Click += new System.EventHandler(this.button62_Click);
            // 
            // button65
            // 
            this.button65.Location = new System.Drawing.Point(111, 4);
            this.button65.Name = "button65";
            this.button65.Size = new System.Drawing.Size(100, 28);
            this.button65.TabIndex = 9;
            this.button65.Text = "button65";
            this.button65.UseVisualStyleBackColor = true;
            this.button65.Click += new System.EventHandler(this.ExportDatagridview3_Click);
            // 
            // button66
            // 
            this.button66.Location = new System.Drawing.Point(365, 242);
            this.button66.Name = "button66";
            this.button66.Size = new System.Drawing.Size(160, 28);
            this.button66.TabIndex = 10;
            this.button66.Text = "Period 4: Read / Set";
            this.button66.UseVisualStyleBackColor = true;
            this.button66.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button67
            // 
            this.button67.Location = new System.Drawing.Point(365, 272);
            this.button67.Name = "button67";
            this.button67.Size = new System.Drawing.Size(160, 28);
            this.button67.TabIndex = 11;
            this.button67.Text = "Period 5: Read / Set";
            this.button67.UseVisualStyleBackColor = true;
            this.button67.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button68
            // 
            this.button68.Location = new System.Drawing.Point(365, 302);
            this.button68.Name = "button68";
            this.button68.Size = new System.Drawing.Size(160, 28);
            this.button68.TabIndex = 12;
            this.button68.Text = "Period 6: Read / Set";
            this.button68.UseVisualStyleBackColor = true;
            this.button68.Click += new System.EventHandler(this.buttonSPHTimer_Click);
            // 
            // button69
            // 
            this.button69.Location = new System.Drawing.Point(10, 56);
            this.button69.Name = "button69";
            this.button69.Size = new System.Drawing.Size(100, 28);
            this.button69.TabIndex = 13;
            this.button69.Text = "button69";
            this.button69.UseVisualStyleBackColor = true;
            this.button69.Click += new System.EventHandler(this.ExcelToDatatable_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(5, 4);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(100, 28);
            this.button7.TabIndex = 14;
            this.button7.Text = "button7";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button70
            // 
            this.button70.Location = new System.Drawing.Point(115, 56);
            this.button70.Name = "button70";
            this.button70.Size = new System.Drawing.Size(100, 28);
            this.button70.TabIndex = 15;
            this.button70.Text = "button70";
            this.button70.UseVisualStyleBackColor = true;
            this.button70.Click += new System.EventHandler(this.button70_Click);
            // 
            // button74
            // 
            this.button74.Location = new System.Drawing.Point(220, 56);
            this.button74.Name = "button74";
            this.button74.Size = new System.Drawing.Size(100, 28);
            this.button74.TabIndex = 16;
            this.button74.Text = "button74";
            this.button74.UseVisualStyleBackColor = true;
            this.button74.Click += new System.EventHandler(this.ExportDatagridview2_Click);
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(14, 66);
            this.chart1.Name = "chart1";
            this.chart1.Size = new System.Drawing.Size(790, 280);
            this.chart1.TabIndex = 17;
            // 
            // chart2
            // 
            chartArea2.Name = "ChartArea1";
            this.chart2.ChartAreas.Add(chartArea2);
            legend2.Name = "Legend1";
            this.chart2.Legends.Add(legend2);
            this.chart2.Location = new System.Drawing.Point(14, 66);
            this.chart2.Name = "chart2";
            this.chart2.Size = new System.Drawing.Size(790, 280);
            this.chart2.TabIndex = 18;
            // 
            // checkBox10
            // 
            this.checkBox10.Location = new System.Drawing.Point(360, 18);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(80, 20);
            this.checkBox10.TabIndex = 19;
            this.checkBox10.Text = "checkBox10";
            this.checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox104
            // 
            this.checkBox104.Location = new System.Drawing.Point(520, 18);
            this.checkBox104.Name = "checkBox104";
            this.checkBox104.Size = new System.Drawing.Size(70, 20);
            this.checkBox104.TabIndex = 20;
            this.checkBox104.Text = "checkBox104";
            this.checkBox104.UseVisualStyleBackColor = true;
            // 
            // checkBox105
            // 
            this.checkBox105.Location = new System.Drawing.Point(520, 18);
            this.checkBox105.Name = "checkBox105";
            this.checkBox105.Size = new System.Drawing.Size(70, 20);
            this.checkBox105.TabIndex = 21;
            this.checkBox105.Text = "checkBox105";
            this.checkBox105.UseVisualStyleBackColor = true;
            // 
            // checkBox106
            // 
            this.checkBox106.Location = new System.Drawing.Point(520, 18);
            this.checkBox106.Name = "checkBox106";
            this.checkBox106.Size = new System.Drawing.Size(70, 20);
            this.checkBox106.TabIndex = 22;
            this.checkBox106.Text = "checkBox106";
            this.checkBox106.UseVisualStyleBackColor = true;
            // 
            // checkBox107
            // 
            this.checkBox107.Location = new System.Drawing.Point(520, 18);
            this.checkBox107.Name = "checkBox107";
            this.checkBox107.Size = new System.Drawing.Size(70, 20);
            this.checkBox107.TabIndex = 23;
            this.checkBox107.Text = "checkBox107";
            this.checkBox107.UseVisualStyleBackColor = true;
            // 
            // checkBox108
            // 
            this.checkBox108.Location = new System.Drawing.Point(520, 18);
            this.checkBox108.Name = "checkBox108";
            this.checkBox108.Size = new System.Drawing.Size(70, 20);
            this.checkBox108.TabIndex = 24;
            this.checkBox108.Text = "checkBox108";
            this.checkBox108.UseVisualStyleBackColor = true;
            // 
            // checkBox109
            // 
            this.checkBox109.Location = new System.Drawing.Point(520, 18);
            this.checkBox109.Name = "checkBox109";
            this.checkBox109.Size = new System.Drawing.Size(70, 20);
            this.checkBox109.TabIndex = 25;
            this.checkBox109.Text = "checkBox109";
            this.checkBox109.UseVisualStyleBackColor = true;
            // 
            // checkBox11
            // 
            this.checkBox11.Location = new System.Drawing.Point(6, 18);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(66, 20);
            this.checkBox11.TabIndex = 26;
            this.checkBox11.Text = "checkBox11";
            this.checkBox11.UseVisualStyleBackColor = true;
            // 
            // checkBox110
            // 
            this.checkBox110.Location = new System.Drawing.Point(520, 18);
            this.checkBox110.Name = "checkBox110";
            this.checkBox110.Size = new System.Drawing.Size(70, 20);
            this.checkBox110.TabIndex = 27;
            this.checkBox110.Text = "checkBox110";
            this.checkBox110.UseVisualStyleBackColor = true;
            // 
            // checkBox111
            // 
            this.checkBox111.Location = new System.Drawing.Point(520, 18);
            this.checkBox111.Name = "checkBox111";
            this.checkBox111.Size = new System.Drawing.Size(70, 20);
            this.checkBox111.TabIndex = 28;
            this.checkBox111.Text = "checkBox111";
            this.checkBox111.UseVisualStyleBackColor = true;
            this.checkBox111.CheckedChanged += new System.EventHandler(this.checkBox111_CheckedChanged);
            // 
            // checkBox112
            // 
            this.checkBox112.Location = new System.Drawing.Point(520, 18);
            this.checkBox112.Name = "checkBox112";
            this.checkBox112.Size = new System.Drawing.Size(70, 20);
            this.checkBox112.TabIndex = 29;
            this.checkBox112.Text = "checkBox112";
            this.checkBox112.UseVisualStyleBackColor = true;
            // 
            // checkBox12
            // 
            this.checkBox12.Location = new System.Drawing.Point(360, 18);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.Size = new System.Drawing.Size(80, 20);
            this.checkBox12.TabIndex = 30;
            this.checkBox12.Text = "checkBox12";
            this.checkBox12.UseVisualStyleBackColor = true;
            // 
            // checkBox13
            // 
            this.checkBox13.Location = new System.Drawing.Point(6, 18);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(66, 20);
            this.checkBox13.TabIndex = 31;
            this.checkBox13.Text = "checkBox13";
            this.checkBox13.UseVisualStyleBackColor = true;
            // 
            // checkBox14
            // 
            this.checkBox14.Location = new System.Drawing.Point(360, 18);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new System.Drawing.Size(80, 20);
            this.checkBox14.TabIndex = 32;
            this.checkBox14.Text = "checkBox14";
            this.checkBox14.UseVisualStyleBackColor = true;
            // 
            // checkBox15
            // 
            this.checkBox15.Location = new System.Drawing.Point(6, 18);
            this.checkBox15.Name = "checkBox15";
            this.checkBox15.Size = new System.Drawing.Size(66, 20);
            this.checkBox15.TabIndex = 33;
            this.checkBox15.Text = "checkBox15";
            this.checkBox15.UseVisualStyleBackColor = true;
            // 
            // checkBox16
            // 
            this.checkBox16.Location = new System.Drawing.Point(360, 18);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.Size = new System.Drawing.Size(80, 20);
            this.checkBox16.TabIndex = 34;
            this.checkBox16.Text = "checkBox16";
            this.checkBox16.UseVisualStyleBackColor = true;
            // 
            // checkBox17
            // 
            this.checkBox17.Location = new System.Drawing.Point(6, 18);
            this.checkBox17.Name = "checkBox17";
            this.checkBox17.Size = new System.Drawing.Size(66, 20);
            this.checkBox17.TabIndex = 35;
            this.checkBox17.Text = "checkBox17";
            this.checkBox17.UseVisualStyleBackColor = true;
            // 
            // checkBox18
            // 
            this.checkBox18.Location = new System.Drawing.Point(360, 18);
            this.checkBox18.Name = "checkBox18";
            this.checkBox18.Size = new System.Drawing.Size(80, 20);
            this.checkBox18.TabIndex = 36;
            this.checkBox18.Text = "checkBox18";
            this.checkBox18.UseVisualStyleBackColor = true;
            // 
            // checkBox19
            // 
            this.checkBox19.Location = new System.Drawing.Point(6, 18);
            this.checkBox19.Name = "checkBox19";
            this.checkBox19.Size = new System.Drawing.Size(66, 20);
            this.checkBox19.TabIndex = 37;
            this.checkBox19.Text = "checkBox19";
            this.checkBox19.UseVisualStyleBackColor = true;
            // 
            // checkBox20
            // 
            this.checkBox20.Location = new System.Drawing.Point(360, 18);
            this.checkBox20.Name = "checkBox20";
            this.checkBox20.Size = new System.Drawing.Size(80, 20);
            this.checkBox20.TabIndex = 38;
            this.checkBox20.Text = "checkBox20";
            this.checkBox20.UseVisualStyleBackColor = true;
            // 
            // checkBox21
            // 
            this.checkBox21.Location = new System.Drawing.Point(6, 18);
            this.checkBox21.Name = "checkBox21";
            this.checkBox21.Size = new System.Drawing.Size(66, 20);
            this.checkBox21.TabIndex = 39;
            this.checkBox21.Text = "checkBox21";
            this.checkBox21.UseVisualStyleBackColor = true;
            // 
            // checkBox22
            // 
            this.checkBox22.Location = new System.Drawing.Point(360, 18);
            this.checkBox22.Name = "checkBox22";
            this.checkBox22.Size = new System.Drawing.Size(80, 20);
            this.checkBox22.TabIndex = 40;
            this.checkBox22.Text = "checkBox22";
            this.checkBox22.UseVisualStyleBackColor = true;
            // 
            // checkBox23
            // 
            this.checkBox23.Location = new System.Drawing.Point(6, 18);
            this.checkBox23.Name = "checkBox23";
            this.checkBox23.Size = new System.Drawing.Size(66, 20);
            this.checkBox23.TabIndex = 41;
            this.checkBox23.Text = "checkBox23";
            this.checkBox23.UseVisualStyleBackColor = true;
            // 
            // checkBox24
            // 
            this.checkBox24.Location = new System.Drawing.Point(297, 173);
            this.checkBox24.Name = "checkBox24";
            this.checkBox24.Size = new System.Drawing.Size(140, 20);
            this.checkBox24.TabIndex = 42;
            this.checkBox24.Text = "checkBox24";
            this.checkBox24.UseVisualStyleBackColor = true;
            this.checkBox24.CheckedChanged += new System.EventHandler(this.checkBox24_CheckedChanged);
            // 
            // checkBox25
            // 
            this.checkBox25.Location = new System.Drawing.Point(443, 173);
            this.checkBox25.Name = "checkBox25";
            this.checkBox25.Size = new System.Drawing.Size(140, 20);
            this.checkBox25.TabIndex = 43;
            this.checkBox25.Text = "checkBox25";
            this.checkBox25.UseVisualStyleBackColor = true;
            this.checkBox25.CheckedChanged += new System.EventHandler(this.checkBox25_CheckedChanged);
            // 
            // checkBox26
            // 
            this.checkBox26.Location = new System.Drawing.Point(589, 173);
            this.checkBox26.Name = "checkBox26";
            this.checkBox26.Size = new System.Drawing.Size(140, 20);
            this.checkBox26.TabIndex = 44;
            this.checkBox26.Text = "checkBox26";
            this.checkBox26.UseVisualStyleBackColor = true;
            this.checkBox26.CheckedChanged += new System.EventHandler(this.checkBox26_CheckedChanged);
            // 
            // checkBox27
            // 
            this.checkBox27.Location = new System.Drawing.Point(735, 173);
            this.checkBox27.Name = "checkBox27";
            this.checkBox27.Size = new System.Drawing.Size(140, 20);
            this.checkBox27.TabIndex = 45;
            this.checkBox27.Text = "checkBox27";
            this.checkBox27.UseVisualStyleBackColor = true;
            this.checkBox27.CheckedChanged += new System.EventHandler(this.checkBox27_CheckedChanged);
            // 
            // checkBox28
            // 
            this.checkBox28.Location = new System.Drawing.Point(5, 197);
            this.checkBox28.Name = "checkBox28";
            this.checkBox28.Size = new System.Drawing.Size(140, 20);
            this.checkBox28.TabIndex = 46;
            this.checkBox28.Text = "checkBox28";
            this.checkBox28.UseVisualStyleBackColor = true;
            this.checkBox28.CheckedChanged += new System.EventHandler(this.checkBox28_CheckedChanged);
            // 
            // checkBox29
            // 
            this.checkBox29.Location = new System.Drawing.Point(151, 197);
            this.checkBox29.Name = "checkBox29";
            this.checkBox29.Size = new System.Drawing.Size(140, 20);
            this.checkBox29.TabIndex = 47;
            this.checkBox29.Text = "checkBox29";
            this.checkBox29.UseVisualStyleBackColor = true;
            this.checkBox29.CheckedChanged += new System.EventHandler(this.checkBox29_CheckedChanged);
            // 
            // checkBox30
            // 
            this.checkBox30.Location = new System.Drawing.Point(297, 197);
            this.checkBox30.Name = "checkBox30";
            this.checkBox30.Size = new System.Drawing.Size(140, 20);
            this.checkBox30.TabIndex = 48;
            this.checkBox30.Text = "checkBox30";
            this.checkBox30.UseVisualStyleBackColor = true;
            this.checkBox30.CheckedChanged += new System.EventHandler(this.checkBox30_CheckedChanged);
            // 
            // checkBox31
            // 
            this.checkBox31.Location = new System.Drawing.Point(443, 197);
            this.checkBox31.Name = "checkBox31";
            this.checkBox31.Size = new System.Drawing.Size(140, 20);
            this.checkBox31.TabIndex = 49;
            this.checkBox31.Text = "checkBox31";
            this.checkBox31.UseVisualStyleBackColor = true;
            this.checkBox31.CheckedChanged += new System.EventHandler(this.checkBox31_CheckedChanged);
            // 
            // checkBox32
            // 
            this.checkBox32.Location = new System.Drawing.Point(589, 197);
            this.checkBox32.Name = "checkBox32";
            this.checkBox32.Size = new System.Drawing.Size(140, 20);
            this.checkBox32.TabIndex = 50;
            this.checkBox32.Text = "checkBox32";
            this.checkBox32.UseVisualStyleBackColor = true;
            this.checkBox32.CheckedChanged += new System.EventHandler(this.checkBox32_CheckedChanged);
            // 
            // checkBox33
            // 
            this.checkBox33.Location = new System.Drawing.Point(735, 197);
            this.checkBox33.Name = "checkBox33";
            this.checkBox33.Size = new System.Drawing.Size(140, 20);
            this.checkBox33.TabIndex = 51;
            this.checkBox33.Text = "checkBox33";
            this.checkBox33.UseVisualStyleBackColor = true;
            this.checkBox33.CheckedChanged += new System.EventHandler(this.checkBox33_CheckedChanged);
            // 
            // checkBox34
            // 
            this.checkBox34.Location = new System.Drawing.Point(5, 221);
            this.checkBox34.Name = "checkBox34";
            this.checkBox34.Size = new System.Drawing.Size(140, 20);
            this.checkBox34.TabIndex = 52;
            this.checkBox34.Text = "checkBox34";
            this.checkBox34.UseVisualStyleBackColor = true;
            this.checkBox34.CheckedChanged += new System.EventHandler(this.checkBox34_CheckedChanged);
            // 
            // checkBox35
            // 
            this.checkBox35.Location = new System.Drawing.Point(151, 221);
            this.checkBox35.Name = "checkBox35";
            this.checkBox35.Size = new System.Drawing.Size(140, 20);
            this.checkBox35.TabIndex = 53;
            this.checkBox35.Text = "checkBox35";
            this.checkBox35.UseVisualStyleBackColor = true;
            this.checkBox35.CheckedChanged += new System.EventHandler(this.checkBox35_CheckedChanged);
            // 
            // checkBox36
            // 
            this.checkBox36.Location = new System.Drawing.Point(297, 221);
            this.checkBox36.Name = "checkBox36";
            this.checkBox36.Size = new System.Drawing.Size(140, 20);
            this.checkBox36.TabIndex = 54;
            this.checkBox36.Text = "checkBox36";
            this.checkBox36.UseVisualStyleBackColor = true;
            this.checkBox36.CheckedChanged += new System.EventHandler(this.checkBox36_CheckedChanged);
            // 
            // checkBox37
            // 
            this.checkBox37.Location = new System.Drawing.Point(443, 221);
            this.checkBox37.Name = "checkBox37";
            this.checkBox37.Size = new System.Drawing.Size(140, 20);
            this.checkBox37.TabIndex = 55;
            this.checkBox37.Text = "checkBox37";
            this.checkBox37.UseVisualStyleBackColor = true;
            this.checkBox37.CheckedChanged += new System.EventHandler(this.checkBox37_CheckedChanged);
            // 
            // checkBox38
            // 
            this.checkBox38.Location = new System.Drawing.Point(589, 221);
            this.checkBox38.Name = "checkBox38";
            this.checkBox38.Size = new System.Drawing.Size(140, 20);
            this.checkBox38.TabIndex = 56;
            this.checkBox38.Text = "checkBox38";
            this.checkBox38.UseVisualStyleBackColor = true;
            this.checkBox38.CheckedChanged += new System.EventHandler(this.checkBox38_CheckedChanged);
            // 
            // checkBox39
            // 
            this.checkBox39.Location = new System.Drawing.Point(735, 221);
            this.checkBox39.Name = "checkBox39";
            this.checkBox39.Size = new System.Drawing.Size(140, 20);
            this.checkBox39.TabIndex = 57;
            this.checkBox39.Text = "checkBox39";
            this.checkBox39.UseVisualStyleBackColor = true;
            this.checkBox39.CheckedChanged += new System.EventHandler(this.checkBox39_CheckedChanged);
            // 
            // checkBox40
            // 
            this.checkBox40.Location = new System.Drawing.Point(5, 245);
            this.checkBox40.Name = "checkBox40";
            this.checkBox40.Size = new System.Drawing.Size(140, 20);
            this.checkBox40.TabIndex = 58;
            this.checkBox40.Text = "checkBox40";
            this.checkBox40.UseVisualStyleBackColor = true;
            this.checkBox40.CheckedChanged += new System.EventHandler(this.checkBox40_CheckedChanged);
            // 
            // checkBox41
            // 
            this.checkBox41.Location = new System.Drawing.Point(151, 245);
            this.checkBox41.Name = "checkBox41";
            this.checkBox41.Size = new System.Drawing.Size(140, 20);
            this.checkBox41.TabIndex = 59;
            this.checkBox41.Text = "checkBox41";
            this.checkBox41.UseVisualStyleBackColor = true;
            this.checkBox41.CheckedChanged += new System.EventHandler(this.checkBox41_CheckedChanged);
            // 
            // checkBox42
            // 
            this.checkBox42.Location = new System.Drawing.Point(297, 245);
            this.checkBox42.Name = "checkBox42";
            this.checkBox42.Size = new System.Drawing.Size(140, 20);
            this.checkBox42.TabIndex = 60;
            this.checkBox42.Text = "checkBox42";
            this.checkBox42.UseVisualStyleBackColor = true;
            this.checkBox42.CheckedChanged += new System.EventHandler(this.checkBox42_CheckedChanged);
            // 
            // checkBox43
            // 
            this.checkBox43.Location = new System.Drawing.Point(443, 245);
            this.checkBox43.Name = "checkBox43";
            this.checkBox43.Size = new System.Drawing.Size(140, 20);
            this.checkBox43.TabIndex = 61;
            this.checkBox43.Text = "checkBox43";
            this.checkBox43.UseVisualStyleBackColor = true;
            this.checkBox43.CheckedChanged += new System.EventHandler(this.checkBox43_CheckedChanged);
            // 
            // checkBox44
            // 
            this.checkBox44.Location = new System.Drawing.Point(589, 245);
            this.checkBox44.Name = "checkBox44";
            this.checkBox44.Size = new System.Drawing.Size(140, 20);
            this.checkBox44.TabIndex = 62;
            this.checkBox44.Text = "checkBox44";
            this.checkBox44.UseVisualStyleBackColor = true;
            this.checkBox44.CheckedChanged += new System.EventHandler(this.checkBox44_CheckedChanged);
            // 
            // checkBox45
            // 
            this.checkBox45.Location = new System.Drawing.Point(735, 245);
            this.checkBox45.Name = "checkBox45";
            this.checkBox45.Size = new System.Drawing.Size(140, 20);
            this.checkBox45.TabIndex = 63;
            this.checkBox45.Text = "checkBox45";
            this.checkBox45.UseVisualStyleBackColor = true;
            this.checkBox45.CheckedChanged += new System.EventHandler(this.checkBox45_CheckedChanged);
            // 
            // checkBox46
            // 
            this.checkBox46.Location = new System.Drawing.Point(5, 269);
            this.checkBox46.Name = "checkBox46";
            this.checkBox46.Size = new System.Drawing.Size(140, 20);
            this.checkBox46.TabIndex = 64;
            this.checkBox46.Text = "checkBox46";
            this.checkBox46.UseVisualStyleBackColor = true;
            this.checkBox46.CheckedChanged += new System.EventHandler(this.checkBox46_CheckedChanged);
            // 
            // checkBox47
            // 
            this.checkBox47.Location = new System.Drawing.Point(151, 269);
            this.checkBox47.Name = "checkBox47";
            this.checkBox47.Size = new System.Drawing.Size(140, 20);
            this.checkBox47.TabIndex = 65;
            this.checkBox47.Text = "checkBox47";
            this.checkBox47.UseVisualStyleBackColor = true;
            this.checkBox47.CheckedChanged += new System.EventHandler(this.checkBox47_CheckedChanged);
            // 
            // checkBox48
            // 
            this.checkBox48.Location = new System.Drawing.Point(297, 269);
            this.checkBox48.Name = "checkBox48";
            this.checkBox48.Size = new System.Drawing.Size(140, 20);
            this.checkBox48.TabIndex = 66;
            this.checkBox48.Text = "checkBox48";
            this.checkBox48.UseVisualStyleBackColor = true;
            this.checkBox48.CheckedChanged += new System.EventHandler(this.checkBox48_CheckedChanged);
            // 
            // checkBox49
            // 
            this.checkBox49.Location = new System.Drawing.Point(443, 269);
            this.checkBox49.Name = "checkBox49";
            this.checkBox49.Size = new System.Drawing.Size(140, 20);
            this.checkBox49.TabIndex = 67;
            this.checkBox49.Text = "checkBox49";
            this.checkBox49.UseVisualStyleBackColor = true;
            this.checkBox49.CheckedChanged += new System.EventHandler(this.checkBox49_CheckedChanged);
            // 
            // checkBox50
            // 
            this.checkBox50.Location = new System.Drawing.Point(589, 269);
            this.checkBox50.Name = "checkBox50";
            this.checkBox50.Size = new System.Drawing.Size(140, 20);
            this.checkBox50.TabIndex = 68;
            this.checkBox50.Text = "checkBox50";
            this.checkBox50.UseVisualStyleBackColor = true;
            this.checkBox50.CheckedChanged += new System.EventHandler(this.checkBox50_CheckedChanged);
            // 
            // checkBox51
            // 
            this.checkBox51.Location = new System.Drawing.Point(735, 269);
            this.checkBox51.Name = "checkBox51";
            this.checkBox51.Size = new System.Drawing.Size(140, 20);
            this.checkBox51.TabIndex = 69;
            this.checkBox51.Text = "checkBox51";
            this.checkBox51.UseVisualStyleBackColor = true;
            this.checkBox51.CheckedChanged += new System.EventHandler(this.checkBox51_CheckedChanged);
            // 
            // checkBox52
            // 
            this.checkBox52.Location = new System.Drawing.Point(5, 293);
            this.checkBox52.Name = "checkBox52";
            this.checkBox52.Size = new System.Drawing.Size(140, 20);
            this.checkBox52.TabIndex = 70;
            this.checkBox52.Text = "checkBox52";
            this.checkBox52.UseVisualStyleBackColor = true;
            this.checkBox52.CheckedChanged += new System.EventHandler(this.checkBox52_CheckedChanged);
            // 
            // checkBox53
            // 
            this.checkBox53.Location = new System.Drawing.Point(151, 293);
            this.checkBox53.Name = "checkBox53";
            this.checkBox53.Size = new System.Drawing.Size(140, 20);
            this.checkBox53.TabIndex = 71;
            this.checkBox53.Text = "checkBox53";
            this.checkBox53.UseVisualStyleBackColor = true;
            this.checkBox53.CheckedChanged += new System.EventHandler(this.checkBox53_CheckedChanged);
            // 
            // checkBox54
            // 
            this.checkBox54.Location = new System.Drawing.Point(310, 4);
            this.checkBox54.Name = "checkBox54";
            this.checkBox54.Size = new System.Drawing.Size(90, 20);
            this.checkBox54.TabIndex = 72;
            this.checkBox54.Text = "Read";
            this.checkBox54.UseVisualStyleBackColor = true;
            // 
            // checkBox55
            // 
            this.checkBox55.Location = new System.Drawing.Point(310, 4);
            this.checkBox55.Name = "checkBox55";
            this.checkBox55.Size = new System.Drawing.Size(90, 20);
            this.checkBox55.TabIndex = 73;
            this.checkBox55.Text = "Read";
            this.checkBox55.UseVisualStyleBackColor = true;
            // 
            // checkBox56
            // 
            this.checkBox56.Location = new System.Drawing.Point(310, 4);
            this.checkBox56.Name = "checkBox56";
            this.checkBox56.Size = new System.Drawing.Size(90, 20);
            this.checkBox56.TabIndex = 74;
            this.checkBox56.Text = "Read";
            this.checkBox56.UseVisualStyleBackColor = true;
            // 
            // checkBox57
            // 
            this.checkBox57.Location = new System.Drawing.Point(5, 216);
            this.checkBox57.Name = "checkBox57";
            this.checkBox57.Size = new System.Drawing.Size(80, 20);
            this.checkBox57.TabIndex = 75;
            this.checkBox57.Text = "Read";
            this.checkBox57.UseVisualStyleBackColor = true;
            // 
            // checkBox58
            // 
            this.checkBox58.Location = new System.Drawing.Point(5, 186);
            this.checkBox58.Name = "checkBox58";
            this.checkBox58.Size = new System.Drawing.Size(80, 20);
            this.checkBox58.TabIndex = 76;
            this.checkBox58.Text = "Read";
            this.checkBox58.UseVisualStyleBackColor = true;
            // 
            // checkBox59
            // 
            this.checkBox59.Location = new System.Drawing.Point(5, 156);
            this.checkBox59.Name = "checkBox59";
            this.checkBox59.Size = new System.Drawing.Size(80, 20);
            this.checkBox59.TabIndex = 77;
            this.checkBox59.Text = "Read";
            this.checkBox59.UseVisualStyleBackColor = true;
            // 
            // checkBox60
            // 
            this.checkBox60.Location = new System.Drawing.Point(260, 186);
            this.checkBox60.Name = "checkBox60";
            this.checkBox60.Size = new System.Drawing.Size(100, 20);
            this.checkBox60.TabIndex = 78;
            this.checkBox60.Text = "Enable";
            this.checkBox60.UseVisualStyleBackColor = true;
            // 
            // checkBox61
            // 
            this.checkBox61.Location = new System.Drawing.Point(260, 216);
            this.checkBox61.Name = "checkBox61";
            this.checkBox61.Size = new System.Drawing.Size(100, 20);
            this.checkBox61.TabIndex = 79;
            this.checkBox61.Text = "Enable";
            this.checkBox61.UseVisualStyleBackColor = true;
            // 
            // checkBox62
            // 
            this.checkBox62.Location = new System.Drawing.Point(260, 156);
            this.checkBox62.Name = "checkBox62";
            this.checkBox62.Size = new System.Drawing.Size(100, 20);
            this.checkBox62.TabIndex = 80;
            this.checkBox62.Text = "Enable";
            this.checkBox62.UseVisualStyleBackColor = true;
            // 
            // checkBox63
            // 
            this.checkBox63.Location = new System.Drawing.Point(14, 38);
            this.checkBox63.Name = "checkBox63";
            this.checkBox63.Size = new System.Drawing.Size(90, 22);
            this.checkBox63.TabIndex = 81;
            this.checkBox63.Text = "PV";
            this.checkBox63.UseVisualStyleBackColor = true;
            this.checkBox63.CheckedChanged += new System.EventHandler(this.checkBox63_CheckedChanged);
            // 
            // checkBox64
            // 
            this.checkBox64.Location = new System.Drawing.Point(109, 38);
            this.checkBox64.Name = "checkBox64";
            this.checkBox64.Size = new System.Drawing.Size(90, 22);
            this.checkBox64.TabIndex = 82;
            this.checkBox64.Text = "ToGrid";
            this.checkBox64.UseVisualStyleBackColor = true;
            this.checkBox64.CheckedChanged += new System.EventHandler(this.checkBox64_CheckedChanged);
            // 
            // checkBox65
            // 
            this.checkBox65.Location = new System.Drawing.Point(204, 38);
            this.checkBox65.Name = "checkBox65";
            this.checkBox65.Size = new System.Drawing.Size(90, 22);
            this.checkBox65.TabIndex = 83;
            this.checkBox65.Text = "Load";
            this.checkBox65.UseVisualStyleBackColor = true;
            this.checkBox65.CheckedChanged += new System.EventHandler(this.checkBox65_CheckedChanged);
            // 
            // checkBox66
            // 
            this.checkBox66.Location = new System.Drawing.Point(299, 38);
            this.checkBox66.Name = "checkBox66";
            this.checkBox66.Size = new System.Drawing.Size(90, 22);
            this.checkBox66.TabIndex = 84;
            this.checkBox66.Text = "Discharge";
            this.checkBox66.UseVisualStyleBackColor = true;
            this.checkBox66.CheckedChanged += new System.EventHandler(this.checkBox66_CheckedChanged);
            // 
            // checkBox67
            // 
            this.checkBox67.Location = new System.Drawing.Point(394, 38);
            this.checkBox67.Name = "checkBox67";
            this.checkBox67.Size = new System.Drawing.Size(90, 22);
            this.checkBox67.TabIndex = 85;
            this.checkBox67.Text = "FromGrid";
            this.checkBox67.UseVisualStyleBackColor = true;
            this.checkBox67.CheckedChanged += new System.EventHandler(this.checkBox67_CheckedChanged);
            // 
            // checkBox68
            // 
            this.checkBox68.Location = new System.Drawing.Point(489, 38);
            this.checkBox68.Name = "checkBox68";
            this.checkBox68.Size = new System.Drawing.Size(90, 22);
            this.checkBox68.TabIndex = 86;
            this.checkBox68.Text = "Charge";
            this.checkBox68.UseVisualStyleBackColor = true;
            this.checkBox68.CheckedChanged += new System.EventHandler(this.checkBox68_CheckedChanged);
            // 
            // checkBox7
            // 
            this.checkBox7.Location = new System.Drawing.Point(360, 18);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(80, 20);
            this.checkBox7.TabIndex = 87;
            this.checkBox7.Text = "checkBox7";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox8
            // 
            this.checkBox8.Location = new System.Drawing.Point(360, 18);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(80, 20);
            this.checkBox8.TabIndex = 88;
            this.checkBox8.Text = "checkBox8";
            this.checkBox8.UseVisualStyleBackColor = true;
            // 
            // checkBox82
            // 
            this.checkBox82.Location = new System.Drawing.Point(297, 108);
            this.checkBox82.Name = "checkBox82";
            this.checkBox82.Size = new System.Drawing.Size(140, 20);
            this.checkBox82.TabIndex = 89;
            this.checkBox82.Text = "checkBox82";
            this.checkBox82.UseVisualStyleBackColor = true;
            // 
            // checkBox83
            // 
            this.checkBox83.Location = new System.Drawing.Point(297, 85);
            this.checkBox83.Name = "checkBox83";
            this.checkBox83.Size = new System.Drawing.Size(140, 20);
            this.checkBox83.TabIndex = 90;
            this.checkBox83.Text = "checkBox83";
            this.checkBox83.UseVisualStyleBackColor = true;
            // 
            // checkBox84
            // 
            this.checkBox84.Location = new System.Drawing.Point(443, 365);
            this.checkBox84.Name = "checkBox84";
            this.checkBox84.Size = new System.Drawing.Size(140, 20);
            this.checkBox84.TabIndex = 91;
            this.checkBox84.Text = "checkBox84";
            this.checkBox84.UseVisualStyleBackColor = true;
            this.checkBox84.CheckedChanged += new System.EventHandler(this.checkBox84_CheckedChanged);
            // 
            // checkBox85
            // 
            this.checkBox85.Location = new System.Drawing.Point(589, 365);
            this.checkBox85.Name = "checkBox85";
            this.checkBox85.Size = new System.Drawing.Size(140, 20);
            this.checkBox85.TabIndex = 92;
            this.checkBox85.Text = "checkBox85";
            this.checkBox85.UseVisualStyleBackColor = true;
            this.checkBox85.CheckedChanged += new System.EventHandler(this.checkBox85_CheckedChanged);
            // 
            // checkBox86
            // 
            this.checkBox86.Location = new System.Drawing.Point(445, 18);
            this.checkBox86.Name = "checkBox86";
            this.checkBox86.Size = new System.Drawing.Size(70, 20);
            this.checkBox86.TabIndex = 93;
            this.checkBox86.Text = "checkBox86";
            this.checkBox86.UseVisualStyleBackColor = true;
            // 
            // checkBox87
            // 
            this.checkBox87.Location = new System.Drawing.Point(445, 18);
            this.checkBox87.Name = "checkBox87";
            this.checkBox87.Size = new System.Drawing.Size(70, 20);
            this.checkBox87.TabIndex = 94;
            this.checkBox87.Text = "checkBox87";
            this.checkBox87.UseVisualStyleBackColor = true;
            // 
            // checkBox88
            // 
            this.checkBox88.Location = new System.Drawing.Point(445, 18);
            this.checkBox88.Name = "checkBox88";
            this.checkBox88.Size = new System.Drawing.Size(70, 20);
            this.checkBox88.TabIndex = 95;
            this.checkBox88.Text = "checkBox88";
            this.checkBox88.UseVisualStyleBackColor = true;
            // 
            // checkBox89
            // 
            this.checkBox89.Location = new System.Drawing.Point(445, 18);
            this.checkBox89.Name = "checkBox89";
            this.checkBox89.Size = new System.Drawing.Size(70, 20);
            this.checkBox89.TabIndex = 96;
            this.checkBox89.Text = "checkBox89";
            this.checkBox89.UseVisualStyleBackColor = true;
            // 
            // checkBox9
            // 
            this.checkBox9.Location = new System.Drawing.Point(6, 18);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(66, 20);
            this.checkBox9.TabIndex = 97;
            this.checkBox9.Text = "checkBox9";
            this.checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox90
            // 
            this.checkBox90.Location = new System.Drawing.Point(445, 18);
            this.checkBox90.Name = "checkBox90";
            this.checkBox90.Size = new System.Drawing.Size(70, 20);
            this.checkBox90.TabIndex = 98;
            this.checkBox90.Text = "checkBox90";
            this.checkBox90.UseVisualStyleBackColor = true;
            // 
            // checkBox91
            // 
            this.checkBox91.Location = new System.Drawing.Point(445, 18);
            this.checkBox91.Name = "checkBox91";
            this.checkBox91.Size = new System.Drawing.Size(70, 20);
            this.checkBox91.TabIndex = 99;
            this.checkBox91.Text = "checkBox91";
            this.checkBox91.UseVisualStyleBackColor = true;
            // 
            // checkBox92
            // 
            this.checkBox92.Location = new System.Drawing.Point(445, 18);
            this.checkBox92.Name = "checkBox92";
            this.checkBox92.Size = new System.Drawing.Size(70, 20);
            this.checkBox92.TabIndex = 100;
            this.checkBox92.Text = "checkBox92";
            this.checkBox92.UseVisualStyleBackColor = true;
            // 
            // checkBox93
            // 
            this.checkBox93.Location = new System.Drawing.Point(445, 18);
            this.checkBox93.Name = "checkBox93";
            this.checkBox93.Size = new System.Drawing.Size(70, 20);
            this.checkBox93.TabIndex = 101;
            this.checkBox93.Text = "checkBox93";
            this.checkBox93.UseVisualStyleBackColor = true;
            // 
            // checkBox94
            // 
            this.checkBox94.Location = new System.Drawing.Point(445, 18);
            this.checkBox94.Name = "checkBox94";
            this.checkBox94.Size = new System.Drawing.Size(70, 20);
            this.checkBox94.TabIndex = 102;
            this.checkBox94.Text = "checkBox94";
            this.checkBox94.UseVisualStyleBackColor = true;
            // 
            // checkBox95
            // 
            this.checkBox95.Location = new System.Drawing.Point(5, 105);
            this.checkBox95.Name = "checkBox95";
            this.checkBox95.Size = new System.Drawing.Size(80, 20);
            this.checkBox95.TabIndex = 103;
            this.checkBox95.Text = "Read";
            this.checkBox95.UseVisualStyleBackColor = true;
            // 
            // checkBox96
            // 
            this.checkBox96.Location = new System.Drawing.Point(320, 105);
            this.checkBox96.Name = "checkBox96";
            this.checkBox96.Size = new System.Drawing.Size(90, 20);
            this.checkBox96.TabIndex = 104;
            this.checkBox96.Text = "Enable";
            this.checkBox96.UseVisualStyleBackColor = true;
            // 
            // checkBox97
            // 
            this.checkBox97.Location = new System.Drawing.Point(5, 246);
            this.checkBox97.Name = "checkBox97";
            this.checkBox97.Size = new System.Drawing.Size(80, 20);
            this.checkBox97.TabIndex = 105;
            this.checkBox97.Text = "Read";
            this.checkBox97.UseVisualStyleBackColor = true;
            // 
            // checkBox98
            // 
            this.checkBox98.Location = new System.Drawing.Point(5, 276);
            this.checkBox98.Name = "checkBox98";
            this.checkBox98.Size = new System.Drawing.Size(80, 20);
            this.checkBox98.TabIndex = 106;
            this.checkBox98.Text = "Read";
            this.checkBox98.UseVisualStyleBackColor = true;
            // 
            // comboBox10
            // 
            this.comboBox10.Location = new System.Drawing.Point(205, 16);
            this.comboBox10.Name = "comboBox10";
            this.comboBox10.Size = new System.Drawing.Size(150, 20);
            this.comboBox10.TabIndex = 107;
            // 
            // comboBox11
            // 
            this.comboBox11.Location = new System.Drawing.Point(205, 16);
            this.comboBox11.Name = "comboBox11";
            this.comboBox11.Size = new System.Drawing.Size(150, 20);
            this.comboBox11.TabIndex = 108;
            // 
            // comboBox12
            // 
            this.comboBox12.Location = new System.Drawing.Point(205, 16);
            this.comboBox12.Name = "comboBox12";
            this.comboBox12.Size = new System.Drawing.Size(150, 20);
            this.comboBox12.TabIndex = 109;
            // 
            // comboBox13
            // 
            this.comboBox13.Location = new System.Drawing.Point(205, 16);
            this.comboBox13.Name = "comboBox13";
            this.comboBox13.Size = new System.Drawing.Size(150, 20);
            this.comboBox13.TabIndex = 110;
            // 
            // comboBox14
            // 
            this.comboBox14.Location = new System.Drawing.Point(205, 16);
            this.comboBox14.Name = "comboBox14";
            this.comboBox14.Size = new System.Drawing.Size(150, 20);
            this.comboBox14.TabIndex = 111;
            // 
            // comboBox15
            // 
            this.comboBox15.Location = new System.Drawing.Point(205, 16);
            this.comboBox15.Name = "comboBox15";
            this.comboBox15.Size = new System.Drawing.Size(150, 20);
            this.comboBox15.TabIndex = 112;
            // 
            // comboBox17
            // 
            this.comboBox17.Location = new System.Drawing.Point(45, 7);
            this.comboBox17.Name = "comboBox17";
            this.comboBox17.Size = new System.Drawing.Size(160, 20);
            this.comboBox17.TabIndex = 113;
            this.comboBox17.SelectedIndexChanged += new System.EventHandler(this.comboBox17_SelectedIndexChanged);
            // 
            // comboBox18
            // 
            this.comboBox18.Location = new System.Drawing.Point(45, 7);
            this.comboBox18.Name = "comboBox18";
            this.comboBox18.Size = new System.Drawing.Size(160, 20);
            this.comboBox18.TabIndex = 114;
            // 
            // comboBox19
            // 
            this.comboBox19.Location = new System.Drawing.Point(5, 85);
            this.comboBox19.Name = "comboBox19";
            this.comboBox19.Size = new System.Drawing.Size(140, 20);
            this.comboBox19.TabIndex = 115;
            this.comboBox19.SelectedIndexChanged += new System.EventHandler(this.comboBox19_SelectedIndexChanged);
            // 
            // comboBox20
            // 
            this.comboBox20.Location = new System.Drawing.Point(200, 5);
            this.comboBox20.Name = "comboBox20";
            this.comboBox20.Size = new System.Drawing.Size(160, 20);
            this.comboBox20.TabIndex = 116;
            this.comboBox20.SelectedIndexChanged += new System.EventHandler(this.comboBox20_SelectedIndexChanged);
            // 
            // comboBox21
            // 
            this.comboBox21.Location = new System.Drawing.Point(735, 461);
            this.comboBox21.Name = "comboBox21";
            this.comboBox21.Size = new System.Drawing.Size(140, 20);
            this.comboBox21.TabIndex = 117;
            this.comboBox21.SelectedIndexChanged += new System.EventHandler(this.comboBox21_SelectedIndexChanged);
            // 
            // comboBox3
            // 
            this.comboBox3.Location = new System.Drawing.Point(80, 5);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(120, 20);
            this.comboBox3.TabIndex = 118;
            this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.comboBox3_SelectedIndexChanged);
            // 
            // comboBox4
            // 
            this.comboBox4.Location = new System.Drawing.Point(151, 485);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(140, 20);
            this.comboBox4.TabIndex = 119;
            // 
            // comboBox5
            // 
            this.comboBox5.Location = new System.Drawing.Point(297, 485);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new System.Drawing.Size(140, 20);
            this.comboBox5.TabIndex = 120;
            // 
            // comboBox7
            // 
            this.comboBox7.Location = new System.Drawing.Point(205, 16);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new System.Drawing.Size(150, 20);
            this.comboBox7.TabIndex = 121;
            // 
            // comboBox8
            // 
            this.comboBox8.Location = new System.Drawing.Point(205, 16);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(150, 20);
            this.comboBox8.TabIndex = 122;
            // 
            // comboBox9
            // 
            this.comboBox9.Location = new System.Drawing.Point(205, 16);
            this.comboBox9.Name = "comboBox9";
            this.comboBox9.Size = new System.Drawing.Size(150, 20);
            this.comboBox9.TabIndex = 123;
            // 
            // combobox_slave
            // 
            this.combobox_slave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combobox_slave.Items.AddRange(new object[] { "Single", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15" });
            this.combobox_slave.Location = new System.Drawing.Point(305, 4);
            this.combobox_slave.Name = "combobox_slave";
            this.combobox_slave.Size = new System.Drawing.Size(80, 20);
            this.combobox_slave.TabIndex = 124;
            this.combobox_slave.SelectedIndexChanged += new System.EventHandler(this.combobox_slave_SelectedIndexChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.Location = new System.Drawing.Point(5, 40);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(820, 480);
            this.dataGridView1.TabIndex = 125;
            // 
            // dataGridView2
            // 
            this.dataGridView2.Location = new System.Drawing.Point(10, 92);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size(800, 400);
            this.dataGridView2.TabIndex = 126;
            this.dataGridView2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellContentClick);
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellEndEdit);
            this.dataGridView2.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellValueChanged);
            // 
            // dataGridView3
            // 
            this.dataGridView3.Location = new System.Drawing.Point(5, 40);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.Size = new System.Drawing.Size(820, 480);
            this.dataGridView3.TabIndex = 127;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(255, 7);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(150, 21);
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker1.TabIndex = 128;
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.Location = new System.Drawing.Point(450, 7);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(150, 21);
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker2.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker2.TabIndex = 129;
            // 
            // dateTimePicker3
            // 
            this.dateTimePicker3.Location = new System.Drawing.Point(255, 7);
            this.dateTimePicker3.Name = "dateTimePicker3";
            this.dateTimePicker3.Size = new System.Drawing.Size(110, 21);
            this.dateTimePicker3.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker3.CustomFormat = "yyyy-MM-dd";
            this.dateTimePicker3.TabIndex = 130;
            // 
            // groupBox33
            // 
            this.groupBox33.Location = new System.Drawing.Point(151, 1421);
            this.groupBox33.Name = "groupBox33";
            this.groupBox33.Size = new System.Drawing.Size(300, 200);
            this.groupBox33.TabIndex = 131;
            this.groupBox33.Text = "SGIP";
            // 
            // groupBox34
            // 
            this.groupBox34.Location = new System.Drawing.Point(5, 4849);
            this.groupBox34.Name = "groupBox34";
            this.groupBox34.Size = new System.Drawing.Size(300, 200);
            this.groupBox34.TabIndex = 132;
            this.groupBox34.Text = "groupBox34";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.TabIndex = 133;
            this.label1.Text = "label1";
            // 
            // label100
            // 
            this.label100.Location = new System.Drawing.Point(151, 1625);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(140, 20);
            this.label100.TabIndex = 134;
            this.label100.Text = "label100";
            // 
            // label101
            // 
            this.label101.Location = new System.Drawing.Point(297, 1625);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(140, 20);
            this.label101.TabIndex = 135;
            this.label101.Text = "label101";
            // 
            // label102
            // 
            this.label102.Location = new System.Drawing.Point(443, 1625);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(140, 20);
            this.label102.TabIndex = 136;
            this.label102.Text = "label102";
            // 
            // label103
            // 
            this.label103.Location = new System.Drawing.Point(589, 1625);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(140, 20);
            this.label103.TabIndex = 137;
            this.label103.Text = "label103";
            // 
            // label104
            // 
            this.label104.Location = new System.Drawing.Point(88, 88);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(62, 17);
            this.label104.TabIndex = 138;
            this.label104.Text = "label104";
            // 
            // label105
            // 
            this.label105.Location = new System.Drawing.Point(88, 106);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(62, 17);
            this.label105.TabIndex = 139;
            this.label105.Text = "label105";
            // 
            // label106
            // 
            this.label106.Location = new System.Drawing.Point(151, 1649);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(140, 20);
            this.label106.TabIndex = 140;
            this.label106.Text = "label106";
            // 
            // label110
            // 
            this.label110.Location = new System.Drawing.Point(297, 1649);
            this.label110.Name = "label110";
            this.label110.Size = new System.Drawing.Size(140, 20);
            this.label110.TabIndex = 141;
            this.label110.Text = "label110";
            // 
            // label114
            // 
            this.label114.Location = new System.Drawing.Point(443, 1649);
            this.label114.Name = "label114";
            this.label114.Size = new System.Drawing.Size(140, 20);
            this.label114.TabIndex = 142;
            this.label114.Text = "label114";
            // 
            // label115
            // 
            this.label115.Location = new System.Drawing.Point(246, 142);
            this.label115.Name = "label115";
            this.label115.Size = new System.Drawing.Size(50, 17);
            this.label115.TabIndex = 143;
            this.label115.Text = "label115";
            // 
            // label116
            // 
            this.label116.Location = new System.Drawing.Point(96, 160);
            this.label116.Name = "label116";
            this.label116.Size = new System.Drawing.Size(52, 17);
            this.label116.TabIndex = 144;
            this.label116.Text = "label116";
            // 
            // label117
            // 
            this.label117.Location = new System.Drawing.Point(246, 106);
            this.label117.Name = "label117";
            this.label117.Size = new System.Drawing.Size(50, 17);
            this.label117.TabIndex = 145;
            this.label117.Text = "label117";
            // 
            // label118
            // 
            this.label118.Location = new System.Drawing.Point(96, 178);
            this.label118.Name = "label118";
            this.label118.Size = new System.Drawing.Size(52, 17);
            this.label118.TabIndex = 146;
            this.label118.Text = "label118";
            // 
            // label119
            // 
            this.label119.Location = new System.Drawing.Point(246, 178);
            this.label119.Name = "label119";
            this.label119.Size = new System.Drawing.Size(50, 17);
            this.label119.TabIndex = 147;
            this.label119.Text = "label119";
            // 
            // label120
            // 
            this.label120.Location = new System.Drawing.Point(246, 160);
            this.label120.Name = "label120";
            this.label120.Size = new System.Drawing.Size(50, 17);
            this.label120.TabIndex = 148;
            this.label120.Text = "label120";
            // 
            // label121
            // 
            this.label121.Location = new System.Drawing.Point(150, 106);
            this.label121.Name = "label121";
            this.label121.Size = new System.Drawing.Size(96, 17);
            this.label121.TabIndex = 149;
            this.label121.Text = "label121";
            // 
            // label122
            // 
            this.label122.Location = new System.Drawing.Point(150, 178);
            this.label122.Name = "label122";
            this.label122.Size = new System.Drawing.Size(96, 17);
            this.label122.TabIndex = 150;
            this.label122.Text = "label122";
            // 
            // label123
            // 
            this.label123.Location = new System.Drawing.Point(6, 178);
            this.label123.Name = "label123";
            this.label123.Size = new System.Drawing.Size(90, 17);
            this.label123.TabIndex = 151;
            this.label123.Text = "label123";
            // 
            // label124
            // 
            this.label124.Location = new System.Drawing.Point(150, 160);
            this.label124.Name = "label124";
            this.label124.Size = new System.Drawing.Size(96, 17);
            this.label124.TabIndex = 152;
            this.label124.Text = "label124";
            // 
            // label125
            // 
            this.label125.Location = new System.Drawing.Point(6, 160);
            this.label125.Name = "label125";
            this.label125.Size = new System.Drawing.Size(90, 17);
            this.label125.TabIndex = 153;
            this.label125.Text = "label125";
            // 
            // label126
            // 
            this.label126.Location = new System.Drawing.Point(150, 142);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(96, 17);
            this.label126.TabIndex = 154;
            this.label126.Text = "label126";
            // 
            // label127
            // 
            this.label127.Location = new System.Drawing.Point(6, 106);
            this.label127.Name = "label127";
            this.label127.Size = new System.Drawing.Size(90, 17);
            this.label127.TabIndex = 155;
            this.label127.Text = "label127";
            // 
            // label128
            // 
            this.label128.Location = new System.Drawing.Point(96, 106);
            this.label128.Name = "label128";
            this.label128.Size = new System.Drawing.Size(52, 17);
            this.label128.TabIndex = 156;
            this.label128.Text = "label128";
            // 
            // label129
            // 
            this.label129.Location = new System.Drawing.Point(6, 124);
            this.label129.Name = "label129";
            this.label129.Size = new System.Drawing.Size(90, 17);
            this.label129.TabIndex = 157;
            this.label129.Text = "label129";
            // 
            // label130
            // 
            this.label130.Location = new System.Drawing.Point(150, 124);
            this.label130.Name = "label130";
            this.label130.Size = new System.Drawing.Size(96, 17);
            this.label130.TabIndex = 158;
            this.label130.Text = "label130";
            // 
            // label131
            // 
            this.label131.Location = new System.Drawing.Point(96, 124);
            this.label131.Name = "label131";
            this.label131.Size = new System.Drawing.Size(52, 17);
            this.label131.TabIndex = 159;
            this.label131.Text = "label131";
            // 
            // label132
            // 
            this.label132.Location = new System.Drawing.Point(246, 124);
            this.label132.Name = "label132";
            this.label132.Size = new System.Drawing.Size(50, 17);
            this.label132.TabIndex = 160;
            this.label132.Text = "label132";
            // 
            // label133
            // 
            this.label133.Location = new System.Drawing.Point(6, 142);
            this.label133.Name = "label133";
            this.label133.Size = new System.Drawing.Size(90, 17);
            this.label133.TabIndex = 161;
            this.label133.Text = "label133";
            // 
            // label134
            // 
            this.label134.Location = new System.Drawing.Point(96, 142);
            this.label134.Name = "label134";
            this.label134.Size = new System.Drawing.Size(52, 17);
            this.label134.TabIndex = 162;
            this.label134.Text = "label134";
            // 
            // label136
            // 
            this.label136.Location = new System.Drawing.Point(5, 1745);
            this.label136.Name = "label136";
            this.label136.Size = new System.Drawing.Size(140, 20);
            this.label136.TabIndex = 163;
            this.label136.Text = "label136";
            // 
            // label137
            // 
            this.label137.Location = new System.Drawing.Point(151, 1745);
            this.label137.Name = "label137";
            this.label137.Size = new System.Drawing.Size(140, 20);
            this.label137.TabIndex = 164;
            this.label137.Text = "label137";
            // 
            // label138
            // 
            this.label138.Location = new System.Drawing.Point(297, 1745);
            this.label138.Name = "label138";
            this.label138.Size = new System.Drawing.Size(140, 20);
            this.label138.TabIndex = 165;
            this.label138.Text = "label138";
            // 
            // label139
            // 
            this.label139.Location = new System.Drawing.Point(443, 1745);
            this.label139.Name = "label139";
            this.label139.Size = new System.Drawing.Size(140, 20);
            this.label139.TabIndex = 166;
            this.label139.Text = "label139";
            // 
            // label140
            // 
            this.label140.Location = new System.Drawing.Point(589, 1745);
            this.label140.Name = "label140";
            this.label140.Size = new System.Drawing.Size(140, 20);
            this.label140.TabIndex = 167;
            this.label140.Text = "label140";
            // 
            // label141
            // 
            this.label141.Location = new System.Drawing.Point(735, 1745);
            this.label141.Name = "label141";
            this.label141.Size = new System.Drawing.Size(140, 20);
            this.label141.TabIndex = 168;
            this.label141.Text = "label141";
            // 
            // label142
            // 
            this.label142.Location = new System.Drawing.Point(5, 1769);
            this.label142.Name = "label142";
            this.label142.Size = new System.Drawing.Size(140, 20);
            this.label142.TabIndex = 169;
            this.label142.Text = "label142";
            // 
            // label143
            // 
            this.label143.Location = new System.Drawing.Point(151, 1769);
            this.label143.Name = "label143";
            this.label143.Size = new System.Drawing.Size(140, 20);
            this.label143.TabIndex = 170;
            this.label143.Text = "label143";
            // 
            // label144
            // 
            this.label144.Location = new System.Drawing.Point(297, 1769);
            this.label144.Name = "label144";
            this.label144.Size = new System.Drawing.Size(140, 20);
            this.label144.TabIndex = 171;
            this.label144.Text = "label144";
            // 
            // label145
            // 
            this.label145.Location = new System.Drawing.Point(443, 1769);
            this.label145.Name = "label145";
            this.label145.Size = new System.Drawing.Size(140, 20);
            this.label145.TabIndex = 172;
            this.label145.Text = "label145";
            // 
            // label146
            // 
            this.label146.Location = new System.Drawing.Point(589, 1769);
            this.label146.Name = "label146";
            this.label146.Size = new System.Drawing.Size(140, 20);
            this.label146.TabIndex = 173;
            this.label146.Text = "label146";
            // 
            // label147
            // 
            this.label147.Location = new System.Drawing.Point(143, 16);
            this.label147.Name = "label147";
            this.label147.Size = new System.Drawing.Size(75, 17);
            this.label147.TabIndex = 174;
            this.label147.Text = "label147";
            // 
            // label148
            // 
            this.label148.Location = new System.Drawing.Point(5, 1793);
            this.label148.Name = "label148";
            this.label148.Size = new System.Drawing.Size(140, 20);
            this.label148.TabIndex = 175;
            this.label148.Text = "label148";
            // 
            // label149
            // 
            this.label149.Location = new System.Drawing.Point(151, 1793);
            this.label149.Name = "label149";
            this.label149.Size = new System.Drawing.Size(140, 20);
            this.label149.TabIndex = 176;
            this.label149.Text = "label149";
            // 
            // label150
            // 
            this.label150.Location = new System.Drawing.Point(297, 1793);
            this.label150.Name = "label150";
            this.label150.Size = new System.Drawing.Size(140, 20);
            this.label150.TabIndex = 177;
            this.label150.Text = "label150";
            // 
            // label151
            // 
            this.label151.Location = new System.Drawing.Point(443, 1793);
            this.label151.Name = "label151";
            this.label151.Size = new System.Drawing.Size(140, 20);
            this.label151.TabIndex = 178;
            this.label151.Text = "label151";
            // 
            // label1693
            // 
            this.label1693.Location = new System.Drawing.Point(589, 1793);
            this.label1693.Name = "label1693";
            this.label1693.Size = new System.Drawing.Size(140, 20);
            this.label1693.TabIndex = 179;
            this.label1693.Text = "label1693";
            // 
            // label176
            // 
            this.label176.Location = new System.Drawing.Point(6, 16);
            this.label176.Name = "label176";
            this.label176.Size = new System.Drawing.Size(110, 17);
            this.label176.TabIndex = 180;
            this.label176.Text = "label176";
            // 
            // label177
            // 
            this.label177.Location = new System.Drawing.Point(118, 16);
            this.label177.Name = "label177";
            this.label177.Size = new System.Drawing.Size(175, 17);
            this.label177.TabIndex = 181;
            this.label177.Text = "label177";
            // 
            // label178
            // 
            this.label178.Location = new System.Drawing.Point(151, 1817);
            this.label178.Name = "label178";
            this.label178.Size = new System.Drawing.Size(140, 20);
            this.label178.TabIndex = 182;
            this.label178.Text = "label178";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(297, 1817);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 20);
            this.label2.TabIndex = 183;
            this.label2.Text = "label2";
            // 
            // label2006
            // 
            this.label2006.Location = new System.Drawing.Point(128, 160);
            this.label2006.Name = "label2006";
            this.label2006.Size = new System.Drawing.Size(140, 20);
            this.label2006.TabIndex = 184;
            this.label2006.Text = "label2006";
            // 
            // label206
            // 
            this.label206.Location = new System.Drawing.Point(88, 142);
            this.label206.Name = "label206";
            this.label206.Size = new System.Drawing.Size(210, 17);
            this.label206.TabIndex = 185;
            this.label206.Text = "label206";
            // 
            // label207
            // 
            this.label207.Location = new System.Drawing.Point(88, 16);
            this.label207.Name = "label207";
            this.label207.Size = new System.Drawing.Size(62, 17);
            this.label207.TabIndex = 186;
            this.label207.Text = "label207";
            // 
            // label208
            // 
            this.label208.Location = new System.Drawing.Point(130, 110);
            this.label208.Name = "label208";
            this.label208.Size = new System.Drawing.Size(165, 17);
            this.label208.TabIndex = 187;
            this.label208.Text = "label208";
            // 
            // label209
            // 
            this.label209.Location = new System.Drawing.Point(220, 35);
            this.label209.Name = "label209";
            this.label209.Size = new System.Drawing.Size(75, 17);
            this.label209.TabIndex = 188;
            this.label209.Text = "label209";
            // 
            // label210
            // 
            this.label210.Location = new System.Drawing.Point(220, 53);
            this.label210.Name = "label210";
            this.label210.Size = new System.Drawing.Size(75, 17);
            this.label210.TabIndex = 189;
            this.label210.Text = "label210";
            // 
            // label211
            // 
            this.label211.Location = new System.Drawing.Point(220, 71);
            this.label211.Name = "label211";
            this.label211.Size = new System.Drawing.Size(75, 17);
            this.label211.TabIndex = 190;
            this.label211.Text = "label211";
            // 
            // label212
            // 
            this.label212.Location = new System.Drawing.Point(88, 34);
            this.label212.Name = "label212";
            this.label212.Size = new System.Drawing.Size(62, 17);
            this.label212.TabIndex = 191;
            this.label212.Text = "label212";
            // 
            // label213
            // 
            this.label213.Location = new System.Drawing.Point(234, 16);
            this.label213.Name = "label213";
            this.label213.Size = new System.Drawing.Size(62, 17);
            this.label213.TabIndex = 192;
            this.label213.Text = "label213";
            // 
            // label214
            // 
            this.label214.Location = new System.Drawing.Point(234, 34);
            this.label214.Name = "label214";
            this.label214.Size = new System.Drawing.Size(62, 17);
            this.label214.TabIndex = 193;
            this.label214.Text = "label214";
            // 
            // label215
            // 
            this.label215.Location = new System.Drawing.Point(234, 52);
            this.label215.Name = "label215";
            this.label215.Size = new System.Drawing.Size(62, 17);
            this.label215.TabIndex = 194;
            this.label215.Text = "label215";
            // 
            // label216
            // 
            this.label216.Location = new System.Drawing.Point(234, 106);
            this.label216.Name = "label216";
            this.label216.Size = new System.Drawing.Size(62, 17);
            this.label216.TabIndex = 195;
            this.label216.Text = "label216";
            // 
            // label217
            // 
            this.label217.Location = new System.Drawing.Point(234, 70);
            this.label217.Name = "label217";
            this.label217.Size = new System.Drawing.Size(62, 17);
            this.label217.TabIndex = 196;
            this.label217.Text = "label217";
            // 
            // label218
            // 
            this.label218.Location = new System.Drawing.Point(600, 45);
            this.label218.Name = "label218";
            this.label218.Size = new System.Drawing.Size(75, 20);
            this.label218.TabIndex = 197;
            this.label218.Text = "label218";
            // 
            // label219
            // 
            this.label219.Location = new System.Drawing.Point(600, 25);
            this.label219.Name = "label219";
            this.label219.Size = new System.Drawing.Size(75, 20);
            this.label219.TabIndex = 198;
            this.label219.Text = "label219";
            // 
            // label220
            // 
            this.label220.Location = new System.Drawing.Point(88, 70);
            this.label220.Name = "label220";
            this.label220.Size = new System.Drawing.Size(62, 17);
            this.label220.TabIndex = 199;
            this.label220.Text = "label220";
            // 
            // label221
            // 
            this.label221.Location = new System.Drawing.Point(88, 52);
            this.label221.Name = "label221";
            this.label221.Size = new System.Drawing.Size(62, 17);
            this.label221.TabIndex = 200;
            this.label221.Text = "label221";
            // 
            // label222
            // 
            this.label222.Location = new System.Drawing.Point(130, 164);
            this.label222.Name = "label222";
            this.label222.Size = new System.Drawing.Size(165, 17);
            this.label222.TabIndex = 201;
            this.label222.Text = "label222";
            // 
            // label223
            // 
            this.label223.Location = new System.Drawing.Point(130, 146);
            this.label223.Name = "label223";
            this.label223.Size = new System.Drawing.Size(165, 17);
            this.label223.TabIndex = 202;
            this.label223.Text = "label223";
            // 
            // label228
            // 
            this.label228.Location = new System.Drawing.Point(88, 124);
            this.label228.Name = "label228";
            this.label228.Size = new System.Drawing.Size(210, 17);
            this.label228.TabIndex = 203;
            this.label228.Text = "label228";
            // 
            // label241
            // 
            this.label241.Location = new System.Drawing.Point(480, 8);
            this.label241.Name = "label241";
            this.label241.Size = new System.Drawing.Size(240, 20);
            this.label241.TabIndex = 204;
            this.label241.Text = "";
            // 
            // label243
            // 
            this.label243.Location = new System.Drawing.Point(440, 5);
            this.label243.Name = "label243";
            this.label243.Size = new System.Drawing.Size(75, 20);
            this.label243.TabIndex = 205;
            this.label243.Text = "label243";
            // 
            // label246
            // 
            this.label246.Location = new System.Drawing.Point(440, 45);
            this.label246.Name = "label246";
            this.label246.Size = new System.Drawing.Size(75, 20);
            this.label246.TabIndex = 206;
            this.label246.Text = "label246";
            // 
            // label247
            // 
            this.label247.Location = new System.Drawing.Point(440, 25);
            this.label247.Name = "label247";
            this.label247.Size = new System.Drawing.Size(75, 20);
            this.label247.TabIndex = 207;
            this.label247.Text = "label247";
            // 
            // label248
            // 
            this.label248.Location = new System.Drawing.Point(520, 45);
            this.label248.Name = "label248";
            this.label248.Size = new System.Drawing.Size(75, 20);
            this.label248.TabIndex = 208;
            this.label248.Text = "label248";
            // 
            // label249
            // 
            this.label249.Location = new System.Drawing.Point(520, 25);
            this.label249.Name = "label249";
            this.label249.Size = new System.Drawing.Size(75, 20);
            this.label249.TabIndex = 209;
            this.label249.Text = "label249";
            // 
            // label250
            // 
            this.label250.Location = new System.Drawing.Point(5, 65);
            this.label250.Name = "label250";
            this.label250.Size = new System.Drawing.Size(120, 20);
            this.label250.TabIndex = 210;
            this.label250.Text = "label250";
            // 
            // label251
            // 
            this.label251.Location = new System.Drawing.Point(130, 45);
            this.label251.Name = "label251";
            this.label251.Size = new System.Drawing.Size(200, 20);
            this.label251.TabIndex = 211;
            this.label251.Text = "label251";
            // 
            // label252
            // 
            this.label252.Location = new System.Drawing.Point(5, 45);
            this.label252.Name = "label252";
            this.label252.Size = new System.Drawing.Size(120, 20);
            this.label252.TabIndex = 212;
            this.label252.Text = "label252";
            // 
            // label253
            // 
            this.label253.Location = new System.Drawing.Point(130, 5);
            this.label253.Name = "label253";
            this.label253.Size = new System.Drawing.Size(200, 20);
            this.label253.TabIndex = 213;
            this.label253.Text = "label253";
            // 
            // label254
            // 
            this.label254.Location = new System.Drawing.Point(5, 5);
            this.label254.Name = "label254";
            this.label254.Size = new System.Drawing.Size(120, 20);
            this.label254.TabIndex = 214;
            this.label254.Text = "label254";
            // 
            // label255
            // 
            this.label255.Location = new System.Drawing.Point(5, 25);
            this.label255.Name = "label255";
            this.label255.Size = new System.Drawing.Size(120, 20);
            this.label255.TabIndex = 215;
            this.label255.Text = "label255";
            // 
            // label256
            // 
            this.label256.Location = new System.Drawing.Point(5, 85);
            this.label256.Name = "label256";
            this.label256.Size = new System.Drawing.Size(120, 20);
            this.label256.TabIndex = 216;
            this.label256.Text = "label256";
            // 
            // label257
            // 
            this.label257.Location = new System.Drawing.Point(205, 107);
            this.label257.Name = "label257";
            this.label257.Size = new System.Drawing.Size(45, 20);
            this.label257.TabIndex = 217;
            this.label257.Text = "label257";
            // 
            // label258
            // 
            this.label258.Location = new System.Drawing.Point(130, 65);
            this.label258.Name = "label258";
            this.label258.Size = new System.Drawing.Size(200, 20);
            this.label258.TabIndex = 218;
            this.label258.Text = "label258";
            // 
            // label259
            // 
            this.label259.Location = new System.Drawing.Point(90, 107);
            this.label259.Name = "label259";
            this.label259.Size = new System.Drawing.Size(45, 20);
            this.label259.TabIndex = 219;
            this.label259.Text = "label259";
            // 
            // label260
            // 
            this.label260.Location = new System.Drawing.Point(130, 25);
            this.label260.Name = "label260";
            this.label260.Size = new System.Drawing.Size(200, 20);
            this.label260.TabIndex = 220;
            this.label260.Text = "label260";
            // 
            // label261
            // 
            this.label261.Location = new System.Drawing.Point(130, 85);
            this.label261.Name = "label261";
            this.label261.Size = new System.Drawing.Size(200, 20);
            this.label261.TabIndex = 221;
            this.label261.Text = "label261";
            // 
            // label262
            // 
            this.label262.Location = new System.Drawing.Point(440, 195);
            this.label262.Name = "label262";
            this.label262.Size = new System.Drawing.Size(75, 20);
            this.label262.TabIndex = 222;
            this.label262.Text = "label262";
            // 
            // label263
            // 
            this.label263.Location = new System.Drawing.Point(360, 195);
            this.label263.Name = "label263";
            this.label263.Size = new System.Drawing.Size(75, 20);
            this.label263.TabIndex = 223;
            this.label263.Text = "label263";
            // 
            // label264
            // 
            this.label264.Location = new System.Drawing.Point(600, 155);
            this.label264.Name = "label264";
            this.label264.Size = new System.Drawing.Size(75, 20);
            this.label264.TabIndex = 224;
            this.label264.Text = "label264";
            // 
            // label265
            // 
            this.label265.Location = new System.Drawing.Point(600, 135);
            this.label265.Name = "label265";
            this.label265.Size = new System.Drawing.Size(75, 20);
            this.label265.TabIndex = 225;
            this.label265.Text = "label265";
            // 
            // label266
            // 
            this.label266.Location = new System.Drawing.Point(600, 115);
            this.label266.Name = "label266";
            this.label266.Size = new System.Drawing.Size(75, 20);
            this.label266.TabIndex = 226;
            this.label266.Text = "label266";
            // 
            // label267
            // 
            this.label267.Location = new System.Drawing.Point(440, 175);
            this.label267.Name = "label267";
            this.label267.Size = new System.Drawing.Size(75, 20);
            this.label267.TabIndex = 227;
            this.label267.Text = "label267";
            // 
            // label268
            // 
            this.label268.Location = new System.Drawing.Point(600, 95);
            this.label268.Name = "label268";
            this.label268.Size = new System.Drawing.Size(75, 20);
            this.label268.TabIndex = 228;
            this.label268.Text = "label268";
            // 
            // label269
            // 
            this.label269.Location = new System.Drawing.Point(360, 175);
            this.label269.Name = "label269";
            this.label269.Size = new System.Drawing.Size(75, 20);
            this.label269.TabIndex = 229;
            this.label269.Text = "label269";
            // 
            // label270
            // 
            this.label270.Location = new System.Drawing.Point(520, 155);
            this.label270.Name = "label270";
            this.label270.Size = new System.Drawing.Size(75, 20);
            this.label270.TabIndex = 230;
            this.label270.Text = "label270";
            // 
            // label271
            // 
            this.label271.Location = new System.Drawing.Point(440, 155);
            this.label271.Name = "label271";
            this.label271.Size = new System.Drawing.Size(75, 20);
            this.label271.TabIndex = 231;
            this.label271.Text = "label271";
            // 
            // label272
            // 
            this.label272.Location = new System.Drawing.Point(520, 135);
            this.label272.Name = "label272";
            this.label272.Size = new System.Drawing.Size(75, 20);
            this.label272.TabIndex = 232;
            this.label272.Text = "label272";
            // 
            // label273
            // 
            this.label273.Location = new System.Drawing.Point(440, 135);
            this.label273.Name = "label273";
            this.label273.Size = new System.Drawing.Size(75, 20);
            this.label273.TabIndex = 233;
            this.label273.Text = "label273";
            // 
            // label277
            // 
            this.label277.Location = new System.Drawing.Point(440, 95);
            this.label277.Name = "label277";
            this.label277.Size = new System.Drawing.Size(75, 20);
            this.label277.TabIndex = 234;
            this.label277.Text = "label277";
            // 
            // label278
            // 
            this.label278.Location = new System.Drawing.Point(520, 95);
            this.label278.Name = "label278";
            this.label278.Size = new System.Drawing.Size(75, 20);
            this.label278.TabIndex = 235;
            this.label278.Text = "label278";
            // 
            // label279
            // 
            this.label279.Location = new System.Drawing.Point(440, 115);
            this.label279.Name = "label279";
            this.label279.Size = new System.Drawing.Size(75, 20);
            this.label279.TabIndex = 236;
            this.label279.Text = "label279";
            // 
            // label280
            // 
            this.label280.Location = new System.Drawing.Point(520, 115);
            this.label280.Name = "label280";
            this.label280.Size = new System.Drawing.Size(75, 20);
            this.label280.TabIndex = 237;
            this.label280.Text = "label280";
            // 
            // label281
            // 
            this.label281.Location = new System.Drawing.Point(130, 185);
            this.label281.Name = "label281";
            this.label281.Size = new System.Drawing.Size(200, 20);
            this.label281.TabIndex = 238;
            this.label281.Text = "label281";
            // 
            // label282
            // 
            this.label282.Location = new System.Drawing.Point(5, 185);
            this.label282.Name = "label282";
            this.label282.Size = new System.Drawing.Size(120, 20);
            this.label282.TabIndex = 239;
            this.label282.Text = "label282";
            // 
            // label283
            // 
            this.label283.Location = new System.Drawing.Point(130, 165);
            this.label283.Name = "label283";
            this.label283.Size = new System.Drawing.Size(200, 20);
            this.label283.TabIndex = 240;
            this.label283.Text = "label283";
            // 
            // label284
            // 
            this.label284.Location = new System.Drawing.Point(5, 165);
            this.label284.Name = "label284";
            this.label284.Size = new System.Drawing.Size(120, 20);
            this.label284.TabIndex = 241;
            this.label284.Text = "label284";
            // 
            // label285
            // 
            this.label285.Location = new System.Drawing.Point(5, 245);
            this.label285.Name = "label285";
            this.label285.Size = new System.Drawing.Size(120, 20);
            this.label285.TabIndex = 242;
            this.label285.Text = "label285";
            // 
            // label286
            // 
            this.label286.Location = new System.Drawing.Point(130, 245);
            this.label286.Name = "label286";
            this.label286.Size = new System.Drawing.Size(200, 20);
            this.label286.TabIndex = 243;
            this.label286.Text = "label286";
            // 
            // label287
            // 
            this.label287.Location = new System.Drawing.Point(480, 235);
            this.label287.Name = "label287";
            this.label287.Size = new System.Drawing.Size(100, 20);
            this.label287.TabIndex = 244;
            this.label287.Text = "label287";
            // 
            // label288
            // 
            this.label288.Location = new System.Drawing.Point(480, 255);
            this.label288.Name = "label288";
            this.label288.Size = new System.Drawing.Size(100, 20);
            this.label288.TabIndex = 245;
            this.label288.Text = "label288";
            // 
            // label289
            // 
            this.label289.Location = new System.Drawing.Point(130, 145);
            this.label289.Name = "label289";
            this.label289.Size = new System.Drawing.Size(200, 20);
            this.label289.TabIndex = 246;
            this.label289.Text = "label289";
            // 
            // label290
            // 
            this.label290.Location = new System.Drawing.Point(130, 125);
            this.label290.Name = "label290";
            this.label290.Size = new System.Drawing.Size(200, 20);
            this.label290.TabIndex = 247;
            this.label290.Text = "label290";
            // 
            // label291
            // 
            this.label291.Location = new System.Drawing.Point(5, 125);
            this.label291.Name = "label291";
            this.label291.Size = new System.Drawing.Size(120, 20);
            this.label291.TabIndex = 248;
            this.label291.Text = "label291";
            // 
            // label292
            // 
            this.label292.Location = new System.Drawing.Point(5, 145);
            this.label292.Name = "label292";
            this.label292.Size = new System.Drawing.Size(120, 20);
            this.label292.TabIndex = 249;
            this.label292.Text = "label292";
            // 
            // label294
            // 
            this.label294.Location = new System.Drawing.Point(360, 235);
            this.label294.Name = "label294";
            this.label294.Size = new System.Drawing.Size(120, 20);
            this.label294.TabIndex = 250;
            this.label294.Text = "label294";
            // 
            // label295
            // 
            this.label295.Location = new System.Drawing.Point(5, 105);
            this.label295.Name = "label295";
            this.label295.Size = new System.Drawing.Size(120, 20);
            this.label295.TabIndex = 251;
            this.label295.Text = "label295";
            // 
            // label296
            // 
            this.label296.Location = new System.Drawing.Point(130, 105);
            this.label296.Name = "label296";
            this.label296.Size = new System.Drawing.Size(200, 20);
            this.label296.TabIndex = 252;
            this.label296.Text = "label296";
            // 
            // label297
            // 
            this.label297.Location = new System.Drawing.Point(5, 205);
            this.label297.Name = "label297";
            this.label297.Size = new System.Drawing.Size(120, 20);
            this.label297.TabIndex = 253;
            this.label297.Text = "label297";
            // 
            // label298
            // 
            this.label298.Location = new System.Drawing.Point(5, 225);
            this.label298.Name = "label298";
            this.label298.Size = new System.Drawing.Size(120, 20);
            this.label298.TabIndex = 254;
            this.label298.Text = "label298";
            // 
            // label299
            // 
            this.label299.Location = new System.Drawing.Point(130, 205);
            this.label299.Name = "label299";
            this.label299.Size = new System.Drawing.Size(200, 20);
            this.label299.TabIndex = 255;
            this.label299.Text = "label299";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(152, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 17);
            this.label3.TabIndex = 256;
            this.label3.Text = "label3";
            // 
            // label300
            // 
            this.label300.Location = new System.Drawing.Point(130, 225);
            this.label300.Name = "label300";
            this.label300.Size = new System.Drawing.Size(200, 20);
            this.label300.TabIndex = 257;
            this.label300.Text = "label300";
            // 
            // label301
            // 
            this.label301.Location = new System.Drawing.Point(360, 215);
            this.label301.Name = "label301";
            this.label301.Size = new System.Drawing.Size(120, 20);
            this.label301.TabIndex = 258;
            this.label301.Text = "label301";
            // 
            // label302
            // 
            this.label302.Location = new System.Drawing.Point(480, 215);
            this.label302.Name = "label302";
            this.label302.Size = new System.Drawing.Size(100, 20);
            this.label302.TabIndex = 259;
            this.label302.Text = "label302";
            // 
            // label303
            // 
            this.label303.Location = new System.Drawing.Point(160, 445);
            this.label303.Name = "label303";
            this.label303.Size = new System.Drawing.Size(75, 20);
            this.label303.TabIndex = 260;
            this.label303.Text = "label303";
            // 
            // label304
            // 
            this.label304.Location = new System.Drawing.Point(80, 445);
            this.label304.Name = "label304";
            this.label304.Size = new System.Drawing.Size(75, 20);
            this.label304.TabIndex = 261;
            this.label304.Text = "label304";
            // 
            // label305
            // 
            this.label305.Location = new System.Drawing.Point(160, 425);
            this.label305.Name = "label305";
            this.label305.Size = new System.Drawing.Size(75, 20);
            this.label305.TabIndex = 262;
            this.label305.Text = "label305";
            // 
            // label306
            // 
            this.label306.Location = new System.Drawing.Point(80, 425);
            this.label306.Name = "label306";
            this.label306.Size = new System.Drawing.Size(75, 20);
            this.label306.TabIndex = 263;
            this.label306.Text = "label306";
            // 
            // label307
            // 
            this.label307.Location = new System.Drawing.Point(160, 405);
            this.label307.Name = "label307";
            this.label307.Size = new System.Drawing.Size(75, 20);
            this.label307.TabIndex = 264;
            this.label307.Text = "label307";
            // 
            // label308
            // 
            this.label308.Location = new System.Drawing.Point(80, 405);
            this.label308.Name = "label308";
            this.label308.Size = new System.Drawing.Size(75, 20);
            this.label308.TabIndex = 265;
            this.label308.Text = "label308";
            // 
            // label309
            // 
            this.label309.Location = new System.Drawing.Point(160, 385);
            this.label309.Name = "label309";
            this.label309.Size = new System.Drawing.Size(75, 20);
            this.label309.TabIndex = 266;
            this.label309.Text = "label309";
            // 
            // label310
            // 
            this.label310.Location = new System.Drawing.Point(80, 385);
            this.label310.Name = "label310";
            this.label310.Size = new System.Drawing.Size(75, 20);
            this.label310.TabIndex = 267;
            this.label310.Text = "label310";
            // 
            // label311
            // 
            this.label311.Location = new System.Drawing.Point(160, 365);
            this.label311.Name = "label311";
            this.label311.Size = new System.Drawing.Size(75, 20);
            this.label311.TabIndex = 268;
            this.label311.Text = "label311";
            // 
            // label312
            // 
            this.label312.Location = new System.Drawing.Point(80, 365);
            this.label312.Name = "label312";
            this.label312.Size = new System.Drawing.Size(75, 20);
            this.label312.TabIndex = 269;
            this.label312.Text = "label312";
            // 
            // label313
            // 
            this.label313.Location = new System.Drawing.Point(160, 345);
            this.label313.Name = "label313";
            this.label313.Size = new System.Drawing.Size(75, 20);
            this.label313.TabIndex = 270;
            this.label313.Text = "label313";
            // 
            // label314
            // 
            this.label314.Location = new System.Drawing.Point(80, 345);
            this.label314.Name = "label314";
            this.label314.Size = new System.Drawing.Size(75, 20);
            this.label314.TabIndex = 271;
            this.label314.Text = "label314";
            // 
            // label315
            // 
            this.label315.Location = new System.Drawing.Point(160, 325);
            this.label315.Name = "label315";
            this.label315.Size = new System.Drawing.Size(75, 20);
            this.label315.TabIndex = 272;
            this.label315.Text = "label315";
            // 
            // label316
            // 
            this.label316.Location = new System.Drawing.Point(80, 325);
            this.label316.Name = "label316";
            this.label316.Size = new System.Drawing.Size(75, 20);
            this.label316.TabIndex = 273;
            this.label316.Text = "label316";
            // 
            // label317
            // 
            this.label317.Location = new System.Drawing.Point(160, 305);
            this.label317.Name = "label317";
            this.label317.Size = new System.Drawing.Size(75, 20);
            this.label317.TabIndex = 274;
            this.label317.Text = "label317";
            // 
            // label318
            // 
            this.label318.Location = new System.Drawing.Point(80, 305);
            this.label318.Name = "label318";
            this.label318.Size = new System.Drawing.Size(75, 20);
            this.label318.TabIndex = 275;
            this.label318.Text = "label318";
            // 
            // label319
            // 
            this.label319.Location = new System.Drawing.Point(160, 285);
            this.label319.Name = "label319";
            this.label319.Size = new System.Drawing.Size(75, 20);
            this.label319.TabIndex = 276;
            this.label319.Text = "label319";
            // 
            // label320
            // 
            this.label320.Location = new System.Drawing.Point(80, 285);
            this.label320.Name = "label320";
            this.label320.Size = new System.Drawing.Size(75, 20);
            this.label320.TabIndex = 277;
            this.label320.Text = "label320";
            // 
            // label401
            // 
            this.label401.Location = new System.Drawing.Point(0, 4);
            this.label401.Name = "label401";
            this.label401.Size = new System.Drawing.Size(200, 20);
            this.label401.TabIndex = 278;
            this.label401.Text = "label401";
            // 
            // label402
            // 
            this.label402.Location = new System.Drawing.Point(0, 4);
            this.label402.Name = "label402";
            this.label402.Size = new System.Drawing.Size(200, 20);
            this.label402.TabIndex = 279;
            this.label402.Text = "label402";
            // 
            // label403
            // 
            this.label403.Location = new System.Drawing.Point(0, 4);
            this.label403.Name = "label403";
            this.label403.Size = new System.Drawing.Size(200, 20);
            this.label403.TabIndex = 280;
            this.label403.Text = "label403";
            // 
            // label404
            // 
            this.label404.Location = new System.Drawing.Point(210, 8);
            this.label404.Name = "label404";
            this.label404.Size = new System.Drawing.Size(400, 20);
            this.label404.TabIndex = 281;
            this.label404.Text = "";
            // 
            // label405
            // 
            this.label405.Location = new System.Drawing.Point(5, 8);
            this.label405.Name = "label405";
            this.label405.Size = new System.Drawing.Size(70, 20);
            this.label405.TabIndex = 282;
            this.label405.Text = "label405";
            // 
            // label406
            // 
            this.label406.Location = new System.Drawing.Point(0, 4);
            this.label406.Name = "label406";
            this.label406.Size = new System.Drawing.Size(200, 20);
            this.label406.TabIndex = 283;
            this.label406.Text = "label406";
            // 
            // label407
            // 
            this.label407.Location = new System.Drawing.Point(101, 56);
            this.label407.Name = "label407";
            this.label407.Size = new System.Drawing.Size(51, 20);
            this.label407.TabIndex = 284;
            this.label407.Text = "label407";
            // 
            // label408
            // 
            this.label408.Location = new System.Drawing.Point(156, 56);
            this.label408.Name = "label408";
            this.label408.Size = new System.Drawing.Size(51, 20);
            this.label408.TabIndex = 285;
            this.label408.Text = "label408";
            // 
            // label409
            // 
            this.label409.Location = new System.Drawing.Point(211, 56);
            this.label409.Name = "label409";
            this.label409.Size = new System.Drawing.Size(51, 20);
            this.label409.TabIndex = 286;
            this.label409.Text = "label409";
            // 
            // label410
            // 
            this.label410.Location = new System.Drawing.Point(266, 56);
            this.label410.Name = "label410";
            this.label410.Size = new System.Drawing.Size(51, 20);
            this.label410.TabIndex = 287;
            this.label410.Text = "label410";
            // 
            // label411
            // 
            this.label411.Location = new System.Drawing.Point(118, 149);
            this.label411.Name = "label411";
            this.label411.Size = new System.Drawing.Size(250, 20);
            this.label411.TabIndex = 288;
            this.label411.Text = "label411";
            // 
            // label413
            // 
            this.label413.Location = new System.Drawing.Point(46, 56);
            this.label413.Name = "label413";
            this.label413.Size = new System.Drawing.Size(51, 20);
            this.label413.TabIndex = 289;
            this.label413.Text = "label413";
            // 
            // label414
            // 
            this.label414.Location = new System.Drawing.Point(46, 16);
            this.label414.Name = "label414";
            this.label414.Size = new System.Drawing.Size(51, 20);
            this.label414.TabIndex = 290;
            this.label414.Text = "label414";
            // 
            // label415
            // 
            this.label415.Location = new System.Drawing.Point(46, 36);
            this.label415.Name = "label415";
            this.label415.Size = new System.Drawing.Size(51, 20);
            this.label415.TabIndex = 291;
            this.label415.Text = "label415";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(234, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 17);
            this.label5.TabIndex = 292;
            this.label5.Text = "label5";
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(120, 160);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(100, 17);
            this.label54.TabIndex = 293;
            this.label54.Text = "label54";
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(143, 35);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(75, 17);
            this.label55.TabIndex = 294;
            this.label55.Text = "label55";
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(5, 2273);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(140, 20);
            this.label57.TabIndex = 295;
            this.label57.Text = "label57";
            // 
            // label574
            // 
            this.label574.Location = new System.Drawing.Point(138, 117);
            this.label574.Name = "label574";
            this.label574.Size = new System.Drawing.Size(120, 20);
            this.label574.TabIndex = 296;
            this.label574.Text = "label574";
            // 
            // label575
            // 
            this.label575.Location = new System.Drawing.Point(525, 36);
            this.label575.Name = "label575";
            this.label575.Size = new System.Drawing.Size(70, 18);
            this.label575.TabIndex = 297;
            this.label575.Text = "All week";
            // 
            // label576
            // 
            this.label576.Location = new System.Drawing.Point(215, 869);
            this.label576.Name = "label576";
            this.label576.Size = new System.Drawing.Size(140, 17);
            this.label576.TabIndex = 298;
            this.label576.Text = "label576";
            // 
            // label577
            // 
            this.label577.Location = new System.Drawing.Point(70, 869);
            this.label577.Name = "label577";
            this.label577.Size = new System.Drawing.Size(140, 17);
            this.label577.TabIndex = 299;
            this.label577.Text = "label577";
            // 
            // label578
            // 
            this.label578.Location = new System.Drawing.Point(735, 2273);
            this.label578.Name = "label578";
            this.label578.Size = new System.Drawing.Size(140, 20);
            this.label578.TabIndex = 300;
            this.label578.Text = "label578";
            // 
            // label579
            // 
            this.label579.Location = new System.Drawing.Point(215, 887);
            this.label579.Name = "label579";
            this.label579.Size = new System.Drawing.Size(140, 17);
            this.label579.TabIndex = 301;
            this.label579.Text = "label579";
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(6, 52);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(110, 17);
            this.label58.TabIndex = 302;
            this.label58.Text = "label58";
            // 
            // label580
            // 
            this.label580.Location = new System.Drawing.Point(70, 887);
            this.label580.Name = "label580";
            this.label580.Size = new System.Drawing.Size(140, 17);
            this.label580.TabIndex = 303;
            this.label580.Text = "label580";
            // 
            // label581
            // 
            this.label581.Location = new System.Drawing.Point(443, 2297);
            this.label581.Name = "label581";
            this.label581.Size = new System.Drawing.Size(140, 20);
            this.label581.TabIndex = 304;
            this.label581.Text = "label581";
            // 
            // label583
            // 
            this.label583.Location = new System.Drawing.Point(589, 2297);
            this.label583.Name = "label583";
            this.label583.Size = new System.Drawing.Size(140, 20);
            this.label583.TabIndex = 305;
            this.label583.Text = "label583";
            // 
            // label584
            // 
            this.label584.Location = new System.Drawing.Point(215, 905);
            this.label584.Name = "label584";
            this.label584.Size = new System.Drawing.Size(140, 17);
            this.label584.TabIndex = 306;
            this.label584.Text = "label584";
            // 
            // label585
            // 
            this.label585.Location = new System.Drawing.Point(70, 905);
            this.label585.Name = "label585";
            this.label585.Size = new System.Drawing.Size(140, 17);
            this.label585.TabIndex = 307;
            this.label585.Text = "label585";
            // 
            // label586
            // 
            this.label586.Location = new System.Drawing.Point(151, 2321);
            this.label586.Name = "label586";
            this.label586.Size = new System.Drawing.Size(140, 20);
            this.label586.TabIndex = 308;
            this.label586.Text = "label586";
            // 
            // label587
            // 
            this.label587.Location = new System.Drawing.Point(297, 2321);
            this.label587.Name = "label587";
            this.label587.Size = new System.Drawing.Size(140, 20);
            this.label587.TabIndex = 309;
            this.label587.Text = "label587";
            // 
            // label588
            // 
            this.label588.Location = new System.Drawing.Point(215, 923);
            this.label588.Name = "label588";
            this.label588.Size = new System.Drawing.Size(140, 17);
            this.label588.TabIndex = 310;
            this.label588.Text = "label588";
            // 
            // label589
            // 
            this.label589.Location = new System.Drawing.Point(70, 923);
            this.label589.Name = "label589";
            this.label589.Size = new System.Drawing.Size(140, 17);
            this.label589.TabIndex = 311;
            this.label589.Text = "label589";
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(84, 40);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(220, 20);
            this.label59.TabIndex = 312;
            this.label59.Text = "label59";
            // 
            // label590
            // 
            this.label590.Location = new System.Drawing.Point(5, 2345);
            this.label590.Name = "label590";
            this.label590.Size = new System.Drawing.Size(140, 20);
            this.label590.TabIndex = 313;
            this.label590.Text = "label590";
            // 
            // label591
            // 
            this.label591.Location = new System.Drawing.Point(215, 941);
            this.label591.Name = "label591";
            this.label591.Size = new System.Drawing.Size(140, 17);
            this.label591.TabIndex = 314;
            this.label591.Text = "label591";
            // 
            // label592
            // 
            this.label592.Location = new System.Drawing.Point(70, 941);
            this.label592.Name = "label592";
            this.label592.Size = new System.Drawing.Size(140, 17);
            this.label592.TabIndex = 315;
            this.label592.Text = "label592";
            // 
            // label593
            // 
            this.label593.Location = new System.Drawing.Point(443, 2345);
            this.label593.Name = "label593";
            this.label593.Size = new System.Drawing.Size(140, 20);
            this.label593.TabIndex = 316;
            this.label593.Text = "label593";
            // 
            // label594
            // 
            this.label594.Location = new System.Drawing.Point(215, 959);
            this.label594.Name = "label594";
            this.label594.Size = new System.Drawing.Size(140, 17);
            this.label594.TabIndex = 317;
            this.label594.Text = "label594";
            // 
            // label595
            // 
            this.label595.Location = new System.Drawing.Point(70, 959);
            this.label595.Name = "label595";
            this.label595.Size = new System.Drawing.Size(140, 17);
            this.label595.TabIndex = 318;
            this.label595.Text = "label595";
            // 
            // label596
            // 
            this.label596.Location = new System.Drawing.Point(5, 2369);
            this.label596.Name = "label596";
            this.label596.Size = new System.Drawing.Size(140, 20);
            this.label596.TabIndex = 319;
            this.label596.Text = "label596";
            // 
            // label597
            // 
            this.label597.Location = new System.Drawing.Point(151, 2369);
            this.label597.Name = "label597";
            this.label597.Size = new System.Drawing.Size(140, 20);
            this.label597.TabIndex = 320;
            this.label597.Text = "label597";
            // 
            // label598
            // 
            this.label598.Location = new System.Drawing.Point(215, 977);
            this.label598.Name = "label598";
            this.label598.Size = new System.Drawing.Size(140, 17);
            this.label598.TabIndex = 321;
            this.label598.Text = "label598";
            // 
            // label599
            // 
            this.label599.Location = new System.Drawing.Point(70, 977);
            this.label599.Name = "label599";
            this.label599.Size = new System.Drawing.Size(140, 17);
            this.label599.TabIndex = 322;
            this.label599.Text = "label599";
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(84, 60);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(250, 20);
            this.label60.TabIndex = 323;
            this.label60.Text = "label60";
            // 
            // label600
            // 
            this.label600.Location = new System.Drawing.Point(735, 2369);
            this.label600.Name = "label600";
            this.label600.Size = new System.Drawing.Size(140, 20);
            this.label600.TabIndex = 324;
            this.label600.Text = "label600";
            // 
            // label601
            // 
            this.label601.Location = new System.Drawing.Point(5, 2393);
            this.label601.Name = "label601";
            this.label601.Size = new System.Drawing.Size(140, 20);
            this.label601.TabIndex = 325;
            this.label601.Text = "label601";
            // 
            // label602
            // 
            this.label602.Location = new System.Drawing.Point(215, 995);
            this.label602.Name = "label602";
            this.label602.Size = new System.Drawing.Size(140, 17);
            this.label602.TabIndex = 326;
            this.label602.Text = "label602";
            // 
            // label603
            // 
            this.label603.Location = new System.Drawing.Point(70, 995);
            this.label603.Name = "label603";
            this.label603.Size = new System.Drawing.Size(140, 17);
            this.label603.TabIndex = 327;
            this.label603.Text = "label603";
            // 
            // label604
            // 
            this.label604.Location = new System.Drawing.Point(215, 1013);
            this.label604.Name = "label604";
            this.label604.Size = new System.Drawing.Size(140, 17);
            this.label604.TabIndex = 328;
            this.label604.Text = "label604";
            // 
            // label605
            // 
            this.label605.Location = new System.Drawing.Point(70, 1013);
            this.label605.Name = "label605";
            this.label605.Size = new System.Drawing.Size(140, 17);
            this.label605.TabIndex = 329;
            this.label605.Text = "label605";
            // 
            // label606
            // 
            this.label606.Location = new System.Drawing.Point(735, 2393);
            this.label606.Name = "label606";
            this.label606.Size = new System.Drawing.Size(140, 20);
            this.label606.TabIndex = 330;
            this.label606.Text = "label606";
            // 
            // label608
            // 
            this.label608.Location = new System.Drawing.Point(215, 1031);
            this.label608.Name = "label608";
            this.label608.Size = new System.Drawing.Size(140, 17);
            this.label608.TabIndex = 331;
            this.label608.Text = "label608";
            // 
            // label609
            // 
            this.label609.Location = new System.Drawing.Point(70, 1031);
            this.label609.Name = "label609";
            this.label609.Size = new System.Drawing.Size(140, 17);
            this.label609.TabIndex = 332;
            this.label609.Text = "label609";
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(84, 80);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(250, 20);
            this.label61.TabIndex = 333;
            this.label61.Text = "label61";
            // 
            // label610
            // 
            this.label610.Location = new System.Drawing.Point(215, 1049);
            this.label610.Name = "label610";
            this.label610.Size = new System.Drawing.Size(140, 17);
            this.label610.TabIndex = 334;
            this.label610.Text = "label610";
            // 
            // label611
            // 
            this.label611.Location = new System.Drawing.Point(70, 1049);
            this.label611.Name = "label611";
            this.label611.Size = new System.Drawing.Size(140, 17);
            this.label611.TabIndex = 335;
            this.label611.Text = "label611";
            // 
            // label62
            // 
            this.label62.Location = new System.Drawing.Point(84, 100);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(250, 20);
            this.label62.TabIndex = 336;
            this.label62.Text = "label62";
            // 
            // label63
            // 
            this.label63.Location = new System.Drawing.Point(84, 120);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(250, 20);
            this.label63.TabIndex = 337;
            this.label63.Text = "label63";
            // 
            // label665
            // 
            this.label665.Location = new System.Drawing.Point(0, 4);
            this.label665.Name = "label665";
            this.label665.Size = new System.Drawing.Size(200, 20);
            this.label665.TabIndex = 338;
            this.label665.Text = "label665";
            // 
            // label667
            // 
            this.label667.Location = new System.Drawing.Point(650, 40);
            this.label667.Name = "label667";
            this.label667.Size = new System.Drawing.Size(100, 20);
            this.label667.TabIndex = 339;
            this.label667.Text = "label667";
            // 
            // label668
            // 
            this.label668.Location = new System.Drawing.Point(600, 40);
            this.label668.Name = "label668";
            this.label668.Size = new System.Drawing.Size(40, 20);
            this.label668.TabIndex = 340;
            this.label668.Text = "label668";
            // 
            // label671
            // 
            this.label671.Location = new System.Drawing.Point(677, 157);
            this.label671.Name = "label671";
            this.label671.Size = new System.Drawing.Size(60, 20);
            this.label671.TabIndex = 341;
            this.label671.Text = "label671";
            // 
            // label672
            // 
            this.label672.Location = new System.Drawing.Point(735, 2441);
            this.label672.Name = "label672";
            this.label672.Size = new System.Drawing.Size(140, 20);
            this.label672.TabIndex = 342;
            this.label672.Text = "label672";
            // 
            // label673
            // 
            this.label673.Location = new System.Drawing.Point(5, 2465);
            this.label673.Name = "label673";
            this.label673.Size = new System.Drawing.Size(140, 20);
            this.label673.TabIndex = 343;
            this.label673.Text = "label673";
            // 
            // label674
            // 
            this.label674.Location = new System.Drawing.Point(151, 2465);
            this.label674.Name = "label674";
            this.label674.Size = new System.Drawing.Size(140, 20);
            this.label674.TabIndex = 344;
            this.label674.Text = "label674";
            // 
            // label675
            // 
            this.label675.Location = new System.Drawing.Point(297, 2465);
            this.label675.Name = "label675";
            this.label675.Size = new System.Drawing.Size(140, 20);
            this.label675.TabIndex = 345;
            this.label675.Text = "label675";
            // 
            // label676
            // 
            this.label676.Location = new System.Drawing.Point(443, 2465);
            this.label676.Name = "label676";
            this.label676.Size = new System.Drawing.Size(140, 20);
            this.label676.TabIndex = 346;
            this.label676.Text = "label676";
            // 
            // label677
            // 
            this.label677.Location = new System.Drawing.Point(589, 2465);
            this.label677.Name = "label677";
            this.label677.Size = new System.Drawing.Size(140, 20);
            this.label677.TabIndex = 347;
            this.label677.Text = "label677";
            // 
            // label678
            // 
            this.label678.Location = new System.Drawing.Point(735, 2465);
            this.label678.Name = "label678";
            this.label678.Size = new System.Drawing.Size(140, 20);
            this.label678.TabIndex = 348;
            this.label678.Text = "label678";
            // 
            // label679
            // 
            this.label679.Location = new System.Drawing.Point(5, 2489);
            this.label679.Name = "label679";
            this.label679.Size = new System.Drawing.Size(140, 20);
            this.label679.TabIndex = 349;
            this.label679.Text = "label679";
            // 
            // label68
            // 
            this.label68.Location = new System.Drawing.Point(6, 70);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(110, 17);
            this.label68.TabIndex = 350;
            this.label68.Text = "label68";
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(6, 88);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(110, 17);
            this.label69.TabIndex = 351;
            this.label69.Text = "label69";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(66, 35);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 17);
            this.label7.TabIndex = 352;
            this.label7.Text = "label7";
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(6, 106);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(110, 17);
            this.label70.TabIndex = 353;
            this.label70.Text = "label70";
            // 
            // label702
            // 
            this.label702.Location = new System.Drawing.Point(735, 2489);
            this.label702.Name = "label702";
            this.label702.Size = new System.Drawing.Size(140, 20);
            this.label702.TabIndex = 354;
            this.label702.Text = "label702";
            // 
            // label703
            // 
            this.label703.Location = new System.Drawing.Point(5, 2513);
            this.label703.Name = "label703";
            this.label703.Size = new System.Drawing.Size(140, 20);
            this.label703.TabIndex = 355;
            this.label703.Text = "label703";
            // 
            // label704
            // 
            this.label704.Location = new System.Drawing.Point(151, 108);
            this.label704.Name = "label704";
            this.label704.Size = new System.Drawing.Size(140, 20);
            this.label704.TabIndex = 356;
            this.label704.Text = "";
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(6, 124);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(110, 17);
            this.label71.TabIndex = 357;
            this.label71.Text = "label71";
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(6, 142);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(110, 17);
            this.label72.TabIndex = 358;
            this.label72.Text = "label72";
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(589, 2513);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(140, 20);
            this.label73.TabIndex = 359;
            this.label73.Text = "label73";
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(6, 88);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(70, 17);
            this.label74.TabIndex = 360;
            this.label74.Text = "label74";
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(76, 70);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(220, 17);
            this.label75.TabIndex = 361;
            this.label75.Text = "label75";
            // 
            // label755
            // 
            this.label755.Location = new System.Drawing.Point(178, 35);
            this.label755.Name = "label755";
            this.label755.Size = new System.Drawing.Size(56, 17);
            this.label755.TabIndex = 362;
            this.label755.Text = "label755";
            // 
            // label756
            // 
            this.label756.Location = new System.Drawing.Point(178, 55);
            this.label756.Name = "label756";
            this.label756.Size = new System.Drawing.Size(56, 17);
            this.label756.TabIndex = 363;
            this.label756.Text = "label756";
            // 
            // label757
            // 
            this.label757.Location = new System.Drawing.Point(236, 35);
            this.label757.Name = "label757";
            this.label757.Size = new System.Drawing.Size(56, 17);
            this.label757.TabIndex = 364;
            this.label757.Text = "label757";
            // 
            // label758
            // 
            this.label758.Location = new System.Drawing.Point(236, 55);
            this.label758.Name = "label758";
            this.label758.Size = new System.Drawing.Size(56, 17);
            this.label758.TabIndex = 365;
            this.label758.Text = "label758";
            // 
            // label759
            // 
            this.label759.Location = new System.Drawing.Point(236, 75);
            this.label759.Name = "label759";
            this.label759.Size = new System.Drawing.Size(56, 17);
            this.label759.TabIndex = 366;
            this.label759.Text = "label759";
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(6, 16);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(70, 17);
            this.label76.TabIndex = 367;
            this.label76.Text = "label76";
            // 
            // label760
            // 
            this.label760.Location = new System.Drawing.Point(178, 75);
            this.label760.Name = "label760";
            this.label760.Size = new System.Drawing.Size(56, 17);
            this.label760.TabIndex = 368;
            this.label760.Text = "label760";
            // 
            // label761
            // 
            this.label761.Location = new System.Drawing.Point(6, 75);
            this.label761.Name = "label761";
            this.label761.Size = new System.Drawing.Size(56, 17);
            this.label761.TabIndex = 369;
            this.label761.Text = "label761";
            // 
            // label762
            // 
            this.label762.Location = new System.Drawing.Point(120, 75);
            this.label762.Name = "label762";
            this.label762.Size = new System.Drawing.Size(56, 17);
            this.label762.TabIndex = 370;
            this.label762.Text = "label762";
            // 
            // label763
            // 
            this.label763.Location = new System.Drawing.Point(62, 75);
            this.label763.Name = "label763";
            this.label763.Size = new System.Drawing.Size(56, 17);
            this.label763.TabIndex = 371;
            this.label763.Text = "label763";
            // 
            // label77
            // 
            this.label77.Location = new System.Drawing.Point(76, 16);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(220, 17);
            this.label77.TabIndex = 372;
            this.label77.Text = "label77";
            // 
            // label78
            // 
            this.label78.Location = new System.Drawing.Point(6, 34);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(70, 17);
            this.label78.TabIndex = 373;
            this.label78.Text = "label78";
            // 
            // label786
            // 
            this.label786.Location = new System.Drawing.Point(450, 869);
            this.label786.Name = "label786";
            this.label786.Size = new System.Drawing.Size(140, 17);
            this.label786.TabIndex = 374;
            this.label786.Text = "label786";
            // 
            // label787
            // 
            this.label787.Location = new System.Drawing.Point(450, 887);
            this.label787.Name = "label787";
            this.label787.Size = new System.Drawing.Size(140, 17);
            this.label787.TabIndex = 375;
            this.label787.Text = "label787";
            // 
            // label788
            // 
            this.label788.Location = new System.Drawing.Point(450, 905);
            this.label788.Name = "label788";
            this.label788.Size = new System.Drawing.Size(140, 17);
            this.label788.TabIndex = 376;
            this.label788.Text = "label788";
            // 
            // label789
            // 
            this.label789.Location = new System.Drawing.Point(450, 923);
            this.label789.Name = "label789";
            this.label789.Size = new System.Drawing.Size(140, 17);
            this.label789.TabIndex = 377;
            this.label789.Text = "label789";
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(130, 128);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(165, 17);
            this.label79.TabIndex = 378;
            this.label79.Text = "label79";
            // 
            // label790
            // 
            this.label790.Location = new System.Drawing.Point(450, 941);
            this.label790.Name = "label790";
            this.label790.Size = new System.Drawing.Size(140, 17);
            this.label790.TabIndex = 379;
            this.label790.Text = "label790";
            // 
            // label791
            // 
            this.label791.Location = new System.Drawing.Point(450, 959);
            this.label791.Name = "label791";
            this.label791.Size = new System.Drawing.Size(140, 17);
            this.label791.TabIndex = 380;
            this.label791.Text = "label791";
            // 
            // label792
            // 
            this.label792.Location = new System.Drawing.Point(450, 977);
            this.label792.Name = "label792";
            this.label792.Size = new System.Drawing.Size(140, 17);
            this.label792.TabIndex = 381;
            this.label792.Text = "label792";
            // 
            // label793
            // 
            this.label793.Location = new System.Drawing.Point(450, 995);
            this.label793.Name = "label793";
            this.label793.Size = new System.Drawing.Size(140, 17);
            this.label793.TabIndex = 382;
            this.label793.Text = "label793";
            // 
            // label794
            // 
            this.label794.Location = new System.Drawing.Point(450, 1013);
            this.label794.Name = "label794";
            this.label794.Size = new System.Drawing.Size(140, 17);
            this.label794.TabIndex = 383;
            this.label794.Text = "label794";
            // 
            // label795
            // 
            this.label795.Location = new System.Drawing.Point(450, 1031);
            this.label795.Name = "label795";
            this.label795.Size = new System.Drawing.Size(140, 17);
            this.label795.TabIndex = 384;
            this.label795.Text = "label795";
            // 
            // label796
            // 
            this.label796.Location = new System.Drawing.Point(450, 1049);
            this.label796.Name = "label796";
            this.label796.Size = new System.Drawing.Size(140, 17);
            this.label796.TabIndex = 385;
            this.label796.Text = "label796";
            // 
            // label797
            // 
            this.label797.Location = new System.Drawing.Point(450, 1067);
            this.label797.Name = "label797";
            this.label797.Size = new System.Drawing.Size(140, 17);
            this.label797.TabIndex = 386;
            this.label797.Text = "label797";
            // 
            // label798
            // 
            this.label798.Location = new System.Drawing.Point(450, 1085);
            this.label798.Name = "label798";
            this.label798.Size = new System.Drawing.Size(140, 17);
            this.label798.TabIndex = 387;
            this.label798.Text = "label798";
            // 
            // label799
            // 
            this.label799.Location = new System.Drawing.Point(450, 1103);
            this.label799.Name = "label799";
            this.label799.Size = new System.Drawing.Size(140, 17);
            this.label799.TabIndex = 388;
            this.label799.Text = "label799";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(118, 88);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(140, 20);
            this.label8.TabIndex = 389;
            this.label8.Text = "label8";
            // 
            // label800
            // 
            this.label800.Location = new System.Drawing.Point(450, 1121);
            this.label800.Name = "label800";
            this.label800.Size = new System.Drawing.Size(140, 17);
            this.label800.TabIndex = 390;
            this.label800.Text = "label800";
            // 
            // label801
            // 
            this.label801.Location = new System.Drawing.Point(450, 1139);
            this.label801.Name = "label801";
            this.label801.Size = new System.Drawing.Size(140, 17);
            this.label801.TabIndex = 391;
            this.label801.Text = "label801";
            // 
            // label802
            // 
            this.label802.Location = new System.Drawing.Point(595, 869);
            this.label802.Name = "label802";
            this.label802.Size = new System.Drawing.Size(140, 17);
            this.label802.TabIndex = 392;
            this.label802.Text = "label802";
            // 
            // label803
            // 
            this.label803.Location = new System.Drawing.Point(595, 887);
            this.label803.Name = "label803";
            this.label803.Size = new System.Drawing.Size(140, 17);
            this.label803.TabIndex = 393;
            this.label803.Text = "label803";
            // 
            // label804
            // 
            this.label804.Location = new System.Drawing.Point(595, 905);
            this.label804.Name = "label804";
            this.label804.Size = new System.Drawing.Size(140, 17);
            this.label804.TabIndex = 394;
            this.label804.Text = "label804";
            // 
            // label805
            // 
            this.label805.Location = new System.Drawing.Point(595, 923);
            this.label805.Name = "label805";
            this.label805.Size = new System.Drawing.Size(140, 17);
            this.label805.TabIndex = 395;
            this.label805.Text = "label805";
            // 
            // label806
            // 
            this.label806.Location = new System.Drawing.Point(595, 941);
            this.label806.Name = "label806";
            this.label806.Size = new System.Drawing.Size(140, 17);
            this.label806.TabIndex = 396;
            this.label806.Text = "label806";
            // 
            // label807
            // 
            this.label807.Location = new System.Drawing.Point(595, 959);
            this.label807.Name = "label807";
            this.label807.Size = new System.Drawing.Size(140, 17);
            this.label807.TabIndex = 397;
            this.label807.Text = "label807";
            // 
            // label808
            // 
            this.label808.Location = new System.Drawing.Point(595, 977);
            this.label808.Name = "label808";
            this.label808.Size = new System.Drawing.Size(140, 17);
            this.label808.TabIndex = 398;
            this.label808.Text = "label808";
            // 
            // label809
            // 
            this.label809.Location = new System.Drawing.Point(595, 995);
            this.label809.Name = "label809";
            this.label809.Size = new System.Drawing.Size(140, 17);
            this.label809.TabIndex = 399;
            this.label809.Text = "label809";
            // 
            // label81
            // 
            this.label81.Location = new System.Drawing.Point(66, 53);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(75, 17);
            this.label81.TabIndex = 400;
            this.label81.Text = "label81";
            // 
            // label810
            // 
            this.label810.Location = new System.Drawing.Point(595, 1013);
            this.label810.Name = "label810";
            this.label810.Size = new System.Drawing.Size(140, 17);
            this.label810.TabIndex = 401;
            this.label810.Text = "label810";
            // 
            // label811
            // 
            this.label811.Location = new System.Drawing.Point(595, 1031);
            this.label811.Name = "label811";
            this.label811.Size = new System.Drawing.Size(140, 17);
            this.label811.TabIndex = 402;
            this.label811.Text = "label811";
            // 
            // label812
            // 
            this.label812.Location = new System.Drawing.Point(595, 1049);
            this.label812.Name = "label812";
            this.label812.Size = new System.Drawing.Size(140, 17);
            this.label812.TabIndex = 403;
            this.label812.Text = "label812";
            // 
            // label813
            // 
            this.label813.Location = new System.Drawing.Point(595, 1067);
            this.label813.Name = "label813";
            this.label813.Size = new System.Drawing.Size(140, 17);
            this.label813.TabIndex = 404;
            this.label813.Text = "label813";
            // 
            // label814
            // 
            this.label814.Location = new System.Drawing.Point(595, 1085);
            this.label814.Name = "label814";
            this.label814.Size = new System.Drawing.Size(140, 17);
            this.label814.TabIndex = 405;
            this.label814.Text = "label814";
            // 
            // label815
            // 
            this.label815.Location = new System.Drawing.Point(595, 1103);
            this.label815.Name = "label815";
            this.label815.Size = new System.Drawing.Size(140, 17);
            this.label815.TabIndex = 406;
            this.label815.Text = "label815";
            // 
            // label816
            // 
            this.label816.Location = new System.Drawing.Point(595, 1121);
            this.label816.Name = "label816";
            this.label816.Size = new System.Drawing.Size(140, 17);
            this.label816.TabIndex = 407;
            this.label816.Text = "label816";
            // 
            // label817
            // 
            this.label817.Location = new System.Drawing.Point(595, 1139);
            this.label817.Name = "label817";
            this.label817.Size = new System.Drawing.Size(140, 17);
            this.label817.TabIndex = 408;
            this.label817.Text = "label817";
            // 
            // label818
            // 
            this.label818.Location = new System.Drawing.Point(6, 65);
            this.label818.Name = "label818";
            this.label818.Size = new System.Drawing.Size(60, 17);
            this.label818.TabIndex = 409;
            this.label818.Text = "label818";
            // 
            // label819
            // 
            this.label819.Location = new System.Drawing.Point(6, 99);
            this.label819.Name = "label819";
            this.label819.Size = new System.Drawing.Size(60, 17);
            this.label819.TabIndex = 410;
            this.label819.Text = "label819";
            // 
            // label82
            // 
            this.label82.Location = new System.Drawing.Point(143, 53);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(75, 17);
            this.label82.TabIndex = 411;
            this.label82.Text = "label82";
            // 
            // label820
            // 
            this.label820.Location = new System.Drawing.Point(6, 116);
            this.label820.Name = "label820";
            this.label820.Size = new System.Drawing.Size(60, 17);
            this.label820.TabIndex = 412;
            this.label820.Text = "label820";
            // 
            // label821
            // 
            this.label821.Location = new System.Drawing.Point(6, 133);
            this.label821.Name = "label821";
            this.label821.Size = new System.Drawing.Size(60, 17);
            this.label821.TabIndex = 413;
            this.label821.Text = "label821";
            // 
            // label83
            // 
            this.label83.Location = new System.Drawing.Point(66, 71);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(75, 17);
            this.label83.TabIndex = 414;
            this.label83.Text = "label83";
            // 
            // label830
            // 
            this.label830.Location = new System.Drawing.Point(66, 65);
            this.label830.Name = "label830";
            this.label830.Size = new System.Drawing.Size(54, 17);
            this.label830.TabIndex = 415;
            this.label830.Text = "label830";
            // 
            // label831
            // 
            this.label831.Location = new System.Drawing.Point(124, 65);
            this.label831.Name = "label831";
            this.label831.Size = new System.Drawing.Size(54, 17);
            this.label831.TabIndex = 416;
            this.label831.Text = "label831";
            // 
            // label832
            // 
            this.label832.Location = new System.Drawing.Point(182, 65);
            this.label832.Name = "label832";
            this.label832.Size = new System.Drawing.Size(54, 17);
            this.label832.TabIndex = 417;
            this.label832.Text = "label832";
            // 
            // label833
            // 
            this.label833.Location = new System.Drawing.Point(240, 65);
            this.label833.Name = "label833";
            this.label833.Size = new System.Drawing.Size(54, 17);
            this.label833.TabIndex = 418;
            this.label833.Text = "label833";
            // 
            // label834
            // 
            this.label834.Location = new System.Drawing.Point(298, 65);
            this.label834.Name = "label834";
            this.label834.Size = new System.Drawing.Size(54, 17);
            this.label834.TabIndex = 419;
            this.label834.Text = "label834";
            // 
            // label835
            // 
            this.label835.Location = new System.Drawing.Point(356, 65);
            this.label835.Name = "label835";
            this.label835.Size = new System.Drawing.Size(54, 17);
            this.label835.TabIndex = 420;
            this.label835.Text = "label835";
            // 
            // label836
            // 
            this.label836.Location = new System.Drawing.Point(414, 65);
            this.label836.Name = "label836";
            this.label836.Size = new System.Drawing.Size(54, 17);
            this.label836.TabIndex = 421;
            this.label836.Text = "label836";
            // 
            // label837
            // 
            this.label837.Location = new System.Drawing.Point(472, 65);
            this.label837.Name = "label837";
            this.label837.Size = new System.Drawing.Size(54, 17);
            this.label837.TabIndex = 422;
            this.label837.Text = "label837";
            // 
            // label838
            // 
            this.label838.Location = new System.Drawing.Point(66, 99);
            this.label838.Name = "label838";
            this.label838.Size = new System.Drawing.Size(54, 17);
            this.label838.TabIndex = 423;
            this.label838.Text = "label838";
            // 
            // label839
            // 
            this.label839.Location = new System.Drawing.Point(124, 99);
            this.label839.Name = "label839";
            this.label839.Size = new System.Drawing.Size(54, 17);
            this.label839.TabIndex = 424;
            this.label839.Text = "label839";
            // 
            // label84
            // 
            this.label84.Location = new System.Drawing.Point(62, 35);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(56, 17);
            this.label84.TabIndex = 425;
            this.label84.Text = "label84";
            // 
            // label840
            // 
            this.label840.Location = new System.Drawing.Point(182, 99);
            this.label840.Name = "label840";
            this.label840.Size = new System.Drawing.Size(54, 17);
            this.label840.TabIndex = 426;
            this.label840.Text = "label840";
            // 
            // label841
            // 
            this.label841.Location = new System.Drawing.Point(240, 99);
            this.label841.Name = "label841";
            this.label841.Size = new System.Drawing.Size(54, 17);
            this.label841.TabIndex = 427;
            this.label841.Text = "label841";
            // 
            // label842
            // 
            this.label842.Location = new System.Drawing.Point(298, 99);
            this.label842.Name = "label842";
            this.label842.Size = new System.Drawing.Size(54, 17);
            this.label842.TabIndex = 428;
            this.label842.Text = "label842";
            // 
            // label843
            // 
            this.label843.Location = new System.Drawing.Point(356, 99);
            this.label843.Name = "label843";
            this.label843.Size = new System.Drawing.Size(54, 17);
            this.label843.TabIndex = 429;
            this.label843.Text = "label843";
            // 
            // label844
            // 
            this.label844.Location = new System.Drawing.Point(414, 99);
            this.label844.Name = "label844";
            this.label844.Size = new System.Drawing.Size(54, 17);
            this.label844.TabIndex = 430;
            this.label844.Text = "label844";
            // 
            // label845
            // 
            this.label845.Location = new System.Drawing.Point(472, 99);
            this.label845.Name = "label845";
            this.label845.Size = new System.Drawing.Size(54, 17);
            this.label845.TabIndex = 431;
            this.label845.Text = "label845";
            // 
            // label846
            // 
            this.label846.Location = new System.Drawing.Point(66, 116);
            this.label846.Name = "label846";
            this.label846.Size = new System.Drawing.Size(54, 17);
            this.label846.TabIndex = 432;
            this.label846.Text = "label846";
            // 
            // label847
            // 
            this.label847.Location = new System.Drawing.Point(124, 116);
            this.label847.Name = "label847";
            this.label847.Size = new System.Drawing.Size(54, 17);
            this.label847.TabIndex = 433;
            this.label847.Text = "label847";
            // 
            // label848
            // 
            this.label848.Location = new System.Drawing.Point(182, 116);
            this.label848.Name = "label848";
            this.label848.Size = new System.Drawing.Size(54, 17);
            this.label848.TabIndex = 434;
            this.label848.Text = "label848";
            // 
            // label849
            // 
            this.label849.Location = new System.Drawing.Point(240, 116);
            this.label849.Name = "label849";
            this.label849.Size = new System.Drawing.Size(54, 17);
            this.label849.TabIndex = 435;
            this.label849.Text = "label849";
            // 
            // label850
            // 
            this.label850.Location = new System.Drawing.Point(298, 116);
            this.label850.Name = "label850";
            this.label850.Size = new System.Drawing.Size(54, 17);
            this.label850.TabIndex = 436;
            this.label850.Text = "label850";
            // 
            // label851
            // 
            this.label851.Location = new System.Drawing.Point(356, 116);
            this.label851.Name = "label851";
            this.label851.Size = new System.Drawing.Size(54, 17);
            this.label851.TabIndex = 437;
            this.label851.Text = "label851";
            // 
            // label852
            // 
            this.label852.Location = new System.Drawing.Point(414, 116);
            this.label852.Name = "label852";
            this.label852.Size = new System.Drawing.Size(54, 17);
            this.label852.TabIndex = 438;
            this.label852.Text = "label852";
            // 
            // label853
            // 
            this.label853.Location = new System.Drawing.Point(472, 116);
            this.label853.Name = "label853";
            this.label853.Size = new System.Drawing.Size(54, 17);
            this.label853.TabIndex = 439;
            this.label853.Text = "label853";
            // 
            // label854
            // 
            this.label854.Location = new System.Drawing.Point(66, 133);
            this.label854.Name = "label854";
            this.label854.Size = new System.Drawing.Size(54, 17);
            this.label854.TabIndex = 440;
            this.label854.Text = "label854";
            // 
            // label855
            // 
            this.label855.Location = new System.Drawing.Point(124, 133);
            this.label855.Name = "label855";
            this.label855.Size = new System.Drawing.Size(54, 17);
            this.label855.TabIndex = 441;
            this.label855.Text = "label855";
            // 
            // label856
            // 
            this.label856.Location = new System.Drawing.Point(182, 133);
            this.label856.Name = "label856";
            this.label856.Size = new System.Drawing.Size(54, 17);
            this.label856.TabIndex = 442;
            this.label856.Text = "label856";
            // 
            // label857
            // 
            this.label857.Location = new System.Drawing.Point(240, 133);
            this.label857.Name = "label857";
            this.label857.Size = new System.Drawing.Size(54, 17);
            this.label857.TabIndex = 443;
            this.label857.Text = "label857";
            // 
            // label858
            // 
            this.label858.Location = new System.Drawing.Point(298, 133);
            this.label858.Name = "label858";
            this.label858.Size = new System.Drawing.Size(54, 17);
            this.label858.TabIndex = 444;
            this.label858.Text = "label858";
            // 
            // label859
            // 
            this.label859.Location = new System.Drawing.Point(356, 133);
            this.label859.Name = "label859";
            this.label859.Size = new System.Drawing.Size(54, 17);
            this.label859.TabIndex = 445;
            this.label859.Text = "label859";
            // 
            // label86
            // 
            this.label86.Location = new System.Drawing.Point(6, 52);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(70, 17);
            this.label86.TabIndex = 446;
            this.label86.Text = "label86";
            // 
            // label860
            // 
            this.label860.Location = new System.Drawing.Point(414, 133);
            this.label860.Name = "label860";
            this.label860.Size = new System.Drawing.Size(54, 17);
            this.label860.TabIndex = 447;
            this.label860.Text = "label860";
            // 
            // label861
            // 
            this.label861.Location = new System.Drawing.Point(472, 133);
            this.label861.Name = "label861";
            this.label861.Size = new System.Drawing.Size(54, 17);
            this.label861.TabIndex = 448;
            this.label861.Text = "label861";
            // 
            // label864
            // 
            this.label864.Location = new System.Drawing.Point(450, 36);
            this.label864.Name = "label864";
            this.label864.Size = new System.Drawing.Size(70, 18);
            this.label864.TabIndex = 449;
            this.label864.Text = "Weekend";
            // 
            // label867
            // 
            this.label867.Location = new System.Drawing.Point(735, 2873);
            this.label867.Name = "label867";
            this.label867.Size = new System.Drawing.Size(140, 20);
            this.label867.TabIndex = 450;
            this.label867.Text = "label867";
            // 
            // label868
            // 
            this.label868.Location = new System.Drawing.Point(5, 2897);
            this.label868.Name = "label868";
            this.label868.Size = new System.Drawing.Size(140, 20);
            this.label868.TabIndex = 451;
            this.label868.Text = "label868";
            // 
            // label869
            // 
            this.label869.Location = new System.Drawing.Point(151, 2897);
            this.label869.Name = "label869";
            this.label869.Size = new System.Drawing.Size(140, 20);
            this.label869.TabIndex = 452;
            this.label869.Text = "label869";
            // 
            // label87
            // 
            this.label87.Location = new System.Drawing.Point(297, 2897);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(140, 20);
            this.label87.TabIndex = 453;
            this.label87.Text = "label87";
            // 
            // label873
            // 
            this.label873.Location = new System.Drawing.Point(66, 89);
            this.label873.Name = "label873";
            this.label873.Size = new System.Drawing.Size(75, 17);
            this.label873.TabIndex = 454;
            this.label873.Text = "label873";
            // 
            // label874
            // 
            this.label874.Location = new System.Drawing.Point(143, 89);
            this.label874.Name = "label874";
            this.label874.Size = new System.Drawing.Size(75, 17);
            this.label874.TabIndex = 455;
            this.label874.Text = "label874";
            // 
            // label875
            // 
            this.label875.Location = new System.Drawing.Point(220, 89);
            this.label875.Name = "label875";
            this.label875.Size = new System.Drawing.Size(75, 17);
            this.label875.TabIndex = 456;
            this.label875.Text = "label875";
            // 
            // label876
            // 
            this.label876.Location = new System.Drawing.Point(6, 160);
            this.label876.Name = "label876";
            this.label876.Size = new System.Drawing.Size(110, 17);
            this.label876.TabIndex = 457;
            this.label876.Text = "label876";
            // 
            // label877
            // 
            this.label877.Location = new System.Drawing.Point(76, 88);
            this.label877.Name = "label877";
            this.label877.Size = new System.Drawing.Size(220, 17);
            this.label877.TabIndex = 458;
            this.label877.Text = "label877";
            // 
            // label879
            // 
            this.label879.Location = new System.Drawing.Point(297, 2921);
            this.label879.Name = "label879";
            this.label879.Size = new System.Drawing.Size(140, 20);
            this.label879.TabIndex = 459;
            this.label879.Text = "label879";
            // 
            // label88
            // 
            this.label88.Location = new System.Drawing.Point(120, 55);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(56, 17);
            this.label88.TabIndex = 460;
            this.label88.Text = "label88";
            // 
            // label883
            // 
            this.label883.Location = new System.Drawing.Point(589, 2921);
            this.label883.Name = "label883";
            this.label883.Size = new System.Drawing.Size(140, 20);
            this.label883.TabIndex = 461;
            this.label883.Text = "label883";
            // 
            // label886
            // 
            this.label886.Location = new System.Drawing.Point(388, 62);
            this.label886.Name = "label886";
            this.label886.Size = new System.Drawing.Size(120, 20);
            this.label886.TabIndex = 462;
            this.label886.Text = "label886";
            // 
            // label887
            // 
            this.label887.Location = new System.Drawing.Point(388, 84);
            this.label887.Name = "label887";
            this.label887.Size = new System.Drawing.Size(120, 20);
            this.label887.TabIndex = 463;
            this.label887.Text = "label887";
            // 
            // label888
            // 
            this.label888.Location = new System.Drawing.Point(578, 18);
            this.label888.Name = "label888";
            this.label888.Size = new System.Drawing.Size(120, 20);
            this.label888.TabIndex = 464;
            this.label888.Text = "label888";
            // 
            // label889
            // 
            this.label889.Location = new System.Drawing.Point(578, 40);
            this.label889.Name = "label889";
            this.label889.Size = new System.Drawing.Size(120, 20);
            this.label889.TabIndex = 465;
            this.label889.Text = "label889";
            // 
            // label89
            // 
            this.label89.Location = new System.Drawing.Point(76, 34);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(220, 17);
            this.label89.TabIndex = 466;
            this.label89.Text = "label89";
            // 
            // label892
            // 
            this.label892.Location = new System.Drawing.Point(508, 62);
            this.label892.Name = "label892";
            this.label892.Size = new System.Drawing.Size(65, 20);
            this.label892.TabIndex = 467;
            this.label892.Text = "label892";
            // 
            // label893
            // 
            this.label893.Location = new System.Drawing.Point(508, 84);
            this.label893.Name = "label893";
            this.label893.Size = new System.Drawing.Size(65, 20);
            this.label893.TabIndex = 468;
            this.label893.Text = "label893";
            // 
            // label894
            // 
            this.label894.Location = new System.Drawing.Point(698, 18);
            this.label894.Name = "label894";
            this.label894.Size = new System.Drawing.Size(65, 20);
            this.label894.TabIndex = 469;
            this.label894.Text = "label894";
            // 
            // label895
            // 
            this.label895.Location = new System.Drawing.Point(698, 40);
            this.label895.Name = "label895";
            this.label895.Size = new System.Drawing.Size(65, 20);
            this.label895.TabIndex = 470;
            this.label895.Text = "label895";
            // 
            // label897
            // 
            this.label897.Location = new System.Drawing.Point(612, 81);
            this.label897.Name = "label897";
            this.label897.Size = new System.Drawing.Size(140, 20);
            this.label897.TabIndex = 471;
            this.label897.Text = "label897";
            // 
            // label898
            // 
            this.label898.Location = new System.Drawing.Point(10, 24);
            this.label898.Name = "label898";
            this.label898.Size = new System.Drawing.Size(110, 20);
            this.label898.TabIndex = 472;
            this.label898.Text = "label898";
            // 
            // label899
            // 
            this.label899.Location = new System.Drawing.Point(612, 60);
            this.label899.Name = "label899";
            this.label899.Size = new System.Drawing.Size(140, 20);
            this.label899.TabIndex = 473;
            this.label899.Text = "label899";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(5, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 20);
            this.label9.TabIndex = 474;
            this.label9.Text = "label9";
            // 
            // label90
            // 
            this.label90.Location = new System.Drawing.Point(76, 52);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(220, 17);
            this.label90.TabIndex = 475;
            this.label90.Text = "label90";
            // 
            // label900
            // 
            this.label900.Location = new System.Drawing.Point(6, 70);
            this.label900.Name = "label900";
            this.label900.Size = new System.Drawing.Size(70, 17);
            this.label900.TabIndex = 476;
            this.label900.Text = "label900";
            // 
            // label91
            // 
            this.label91.Location = new System.Drawing.Point(297, 2993);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(140, 20);
            this.label91.TabIndex = 477;
            this.label91.Text = "label91";
            // 
            // label915
            // 
            this.label915.Location = new System.Drawing.Point(624, 186);
            this.label915.Name = "label915";
            this.label915.Size = new System.Drawing.Size(66, 20);
            this.label915.TabIndex = 478;
            this.label915.Text = "";
            // 
            // label916
            // 
            this.label916.Location = new System.Drawing.Point(692, 186);
            this.label916.Name = "label916";
            this.label916.Size = new System.Drawing.Size(66, 20);
            this.label916.TabIndex = 479;
            this.label916.Text = "";
            // 
            // label917
            // 
            this.label917.Location = new System.Drawing.Point(420, 206);
            this.label917.Name = "label917";
            this.label917.Size = new System.Drawing.Size(66, 20);
            this.label917.TabIndex = 480;
            this.label917.Text = "";
            // 
            // label918
            // 
            this.label918.Location = new System.Drawing.Point(488, 206);
            this.label918.Name = "label918";
            this.label918.Size = new System.Drawing.Size(66, 20);
            this.label918.TabIndex = 481;
            this.label918.Text = "";
            // 
            // label919
            // 
            this.label919.Location = new System.Drawing.Point(556, 206);
            this.label919.Name = "label919";
            this.label919.Size = new System.Drawing.Size(66, 20);
            this.label919.TabIndex = 482;
            this.label919.Text = "";
            // 
            // label92
            // 
            this.label92.Location = new System.Drawing.Point(120, 35);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(56, 17);
            this.label92.TabIndex = 483;
            this.label92.Text = "label92";
            // 
            // label920
            // 
            this.label920.Location = new System.Drawing.Point(624, 206);
            this.label920.Name = "label920";
            this.label920.Size = new System.Drawing.Size(66, 20);
            this.label920.TabIndex = 484;
            this.label920.Text = "";
            // 
            // label921
            // 
            this.label921.Location = new System.Drawing.Point(692, 206);
            this.label921.Name = "label921";
            this.label921.Size = new System.Drawing.Size(66, 20);
            this.label921.TabIndex = 485;
            this.label921.Text = "";
            // 
            // label93
            // 
            this.label93.Location = new System.Drawing.Point(143, 71);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(75, 17);
            this.label93.TabIndex = 486;
            this.label93.Text = "label93";
            // 
            // label94
            // 
            this.label94.Location = new System.Drawing.Point(62, 55);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(56, 17);
            this.label94.TabIndex = 487;
            this.label94.Text = "label94";
            // 
            // label95
            // 
            this.label95.Location = new System.Drawing.Point(6, 146);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(120, 17);
            this.label95.TabIndex = 488;
            this.label95.Text = "label95";
            // 
            // label96
            // 
            this.label96.Location = new System.Drawing.Point(297, 3041);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(140, 20);
            this.label96.TabIndex = 489;
            this.label96.Text = "label96";
            // 
            // label98
            // 
            this.label98.Location = new System.Drawing.Point(443, 3041);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(140, 20);
            this.label98.TabIndex = 490;
            this.label98.Text = "label98";
            // 
            // label_AFCI
            // 
            this.label_AFCI.Location = new System.Drawing.Point(118, 34);
            this.label_AFCI.Name = "label_AFCI";
            this.label_AFCI.Size = new System.Drawing.Size(80, 17);
            this.label_AFCI.TabIndex = 491;
            this.label_AFCI.Text = "label_AFCI";
            // 
            // label_M3Debug
            // 
            this.label_M3Debug.Location = new System.Drawing.Point(118, 70);
            this.label_M3Debug.Name = "label_M3Debug";
            this.label_M3Debug.Size = new System.Drawing.Size(175, 17);
            this.label_M3Debug.TabIndex = 492;
            this.label_M3Debug.Text = "label_M3Debug";
            // 
            // label_dspSoftdebugVersion
            // 
            this.label_dspSoftdebugVersion.Location = new System.Drawing.Point(118, 52);
            this.label_dspSoftdebugVersion.Name = "label_dspSoftdebugVersion";
            this.label_dspSoftdebugVersion.Size = new System.Drawing.Size(175, 17);
            this.label_dspSoftdebugVersion.TabIndex = 493;
            this.label_dspSoftdebugVersion.Text = "label_dspSoftdebugVersion";
            // 
            // panel20
            // 
            this.panel20.Location = new System.Drawing.Point(5, 35);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(520, 28);
            this.panel20.TabIndex = 494;
            // 
            // panel29
            // 
            this.panel29.Location = new System.Drawing.Point(5, 65);
            this.panel29.Name = "panel29";
            this.panel29.Size = new System.Drawing.Size(520, 28);
            this.panel29.TabIndex = 495;
            // 
            // panel89
            // 
            this.panel89.Location = new System.Drawing.Point(5, 3269);
            this.panel89.Name = "panel89";
            this.panel89.Size = new System.Drawing.Size(300, 200);
            this.panel89.TabIndex = 496;
            // 
            // panel93
            // 
            this.panel93.Location = new System.Drawing.Point(311, 3269);
            this.panel93.Name = "panel93";
            this.panel93.Size = new System.Drawing.Size(300, 200);
            this.panel93.TabIndex = 497;
            // 
            // panel94
            // 
            this.panel94.Location = new System.Drawing.Point(5, 3473);
            this.panel94.Name = "panel94";
            this.panel94.Size = new System.Drawing.Size(300, 200);
            this.panel94.TabIndex = 498;
            // 
            // panel_TimeSettingTop
            // 
            this.panel_TimeSettingTop.Location = new System.Drawing.Point(311, 3473);
            this.panel_TimeSettingTop.Name = "panel_TimeSettingTop";
            this.panel_TimeSettingTop.Size = new System.Drawing.Size(300, 200);
            this.panel_TimeSettingTop.TabIndex = 499;
            // 
            // pictureBox10
            // 
            this.pictureBox10.Location = new System.Drawing.Point(737, 137);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(60, 60);
            this.pictureBox10.TabIndex = 500;
            // 
            // pictureBox11
            // 
            this.pictureBox11.Location = new System.Drawing.Point(472, 130);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(80, 80);
            this.pictureBox11.TabIndex = 501;
            // 
            // pictureBox13
            // 
            this.pictureBox13.Location = new System.Drawing.Point(737, 199);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(60, 60);
            this.pictureBox13.TabIndex = 502;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Location = new System.Drawing.Point(617, 137);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(60, 60);
            this.pictureBox7.TabIndex = 503;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Location = new System.Drawing.Point(677, 56);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(60, 60);
            this.pictureBox8.TabIndex = 504;
            // 
            // pictureBox9
            // 
            this.pictureBox9.Location = new System.Drawing.Point(677, 199);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(60, 60);
            this.pictureBox9.TabIndex = 505;
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(263, 3677);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(140, 20);
            this.radioButton1.TabIndex = 506;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new System.Drawing.Point(443, 5);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(140, 20);
            this.radioButton4.TabIndex = 3;
            this.radioButton4.Text = "radioButton4";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
            // 
            // radioButton5
            // 
            this.radioButton5.Location = new System.Drawing.Point(10, 6);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(90, 20);
            this.radioButton5.TabIndex = 508;
            this.radioButton5.Text = "radioButton5";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.CheckedChanged += new System.EventHandler(this.radioButton5_CheckedChanged);
            // 
            // radioButton6
            // 
            this.radioButton6.Location = new System.Drawing.Point(105, 6);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(90, 20);
            this.radioButton6.TabIndex = 509;
            this.radioButton6.Text = "TL-X US";
            this.radioButton6.UseVisualStyleBackColor = true;
            this.radioButton6.CheckedChanged += new System.EventHandler(this.radioButton6_CheckedChanged);
            // 
            // radioButton7
            // 
            this.radioButton7.Location = new System.Drawing.Point(700, 6);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(100, 20);
            this.radioButton7.TabIndex = 510;
            this.radioButton7.Text = "radioButton7";
            this.radioButton7.UseVisualStyleBackColor = true;
            this.radioButton7.CheckedChanged += new System.EventHandler(this.radioButton7_CheckedChanged);
            // 
            // tableLayoutPanel28
            // 
            this.tableLayoutPanel28.Location = new System.Drawing.Point(151, 3761);
            this.tableLayoutPanel28.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel28.Name = "tableLayoutPanel28";
            this.tableLayoutPanel28.Size = new System.Drawing.Size(300, 200);
            this.tableLayoutPanel28.TabIndex = 511;
            // 
            // tableLayoutPanel29
            // 
            this.tableLayoutPanel29.Location = new System.Drawing.Point(457, 3761);
            this.tableLayoutPanel29.Name = "tableLayoutPanel29";
            this.tableLayoutPanel29.Size = new System.Drawing.Size(300, 200);
            // row 0 is hidden by the device switch (SwitchDevice)
            this.tableLayoutPanel29.RowCount = 2;
            this.tableLayoutPanel29.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel29.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel29.TabIndex = 512;
            // 
            // textBox14
            // 
            this.textBox14.Location = new System.Drawing.Point(205, 2);
            this.textBox14.Name = "textBox14";
            this.textBox14.Size = new System.Drawing.Size(100, 21);
            this.textBox14.TabIndex = 513;
            // 
            // textBox15
            // 
            this.textBox15.Location = new System.Drawing.Point(205, 2);
            this.textBox15.Name = "textBox15";
            this.textBox15.Size = new System.Drawing.Size(100, 21);
            this.textBox15.TabIndex = 514;
            // 
            // textBox18
            // 
            this.textBox18.Location = new System.Drawing.Point(75, 16);
            this.textBox18.Name = "textBox18";
            this.textBox18.Size = new System.Drawing.Size(60, 21);
            this.textBox18.TabIndex = 515;
            // 
            // textBox19
            // 
            this.textBox19.Location = new System.Drawing.Point(140, 16);
            this.textBox19.Name = "textBox19";
            this.textBox19.Size = new System.Drawing.Size(60, 21);
            this.textBox19.TabIndex = 516;
            // 
            // textBox20
            // 
            this.textBox20.Location = new System.Drawing.Point(75, 16);
            this.textBox20.Name = "textBox20";
            this.textBox20.Size = new System.Drawing.Size(60, 21);
            this.textBox20.TabIndex = 517;
            // 
            // textBox21
            // 
            this.textBox21.Location = new System.Drawing.Point(140, 16);
            this.textBox21.Name = "textBox21";
            this.textBox21.Size = new System.Drawing.Size(60, 21);
            this.textBox21.TabIndex = 518;
            // 
            // textBox22
            // 
            this.textBox22.Location = new System.Drawing.Point(75, 16);
            this.textBox22.Name = "textBox22";
            this.textBox22.Size = new System.Drawing.Size(60, 21);
            this.textBox22.TabIndex = 519;
            // 
            // textBox23
            // 
            this.textBox23.Location = new System.Drawing.Point(140, 16);
            this.textBox23.Name = "textBox23";
            this.textBox23.Size = new System.Drawing.Size(60, 21);
            this.textBox23.TabIndex = 520;
            // 
            // textBox24
            // 
            this.textBox24.Location = new System.Drawing.Point(75, 16);
            this.textBox24.Name = "textBox24";
            this.textBox24.Size = new System.Drawing.Size(60, 21);
            this.textBox24.TabIndex = 521;
            // 
            // textBox25
            // 
            this.textBox25.Location = new System.Drawing.Point(140, 16);
            this.textBox25.Name = "textBox25";
            this.textBox25.Size = new System.Drawing.Size(60, 21);
            this.textBox25.TabIndex = 522;
            // 
            // textBox26
            // 
            this.textBox26.Location = new System.Drawing.Point(75, 16);
            this.textBox26.Name = "textBox26";
            this.textBox26.Size = new System.Drawing.Size(60, 21);
            this.textBox26.TabIndex = 523;
            // 
            // textBox27
            // 
            this.textBox27.Location = new System.Drawing.Point(140, 16);
            this.textBox27.Name = "textBox27";
            this.textBox27.Size = new System.Drawing.Size(60, 21);
            this.textBox27.TabIndex = 524;
            // 
            // textBox28
            // 
            this.textBox28.Location = new System.Drawing.Point(75, 16);
            this.textBox28.Name = "textBox28";
            this.textBox28.Size = new System.Drawing.Size(60, 21);
            this.textBox28.TabIndex = 525;
            // 
            // textBox29
            // 
            this.textBox29.Location = new System.Drawing.Point(140, 16);
            this.textBox29.Name = "textBox29";
            this.textBox29.Size = new System.Drawing.Size(60, 21);
            this.textBox29.TabIndex = 526;
            // 
            // textBox30
            // 
            this.textBox30.Location = new System.Drawing.Point(75, 16);
            this.textBox30.Name = "textBox30";
            this.textBox30.Size = new System.Drawing.Size(60, 21);
            this.textBox30.TabIndex = 527;
            // 
            // textBox31
            // 
            this.textBox31.Location = new System.Drawing.Point(140, 16);
            this.textBox31.Name = "textBox31";
            this.textBox31.Size = new System.Drawing.Size(60, 21);
            this.textBox31.TabIndex = 528;
            // 
            // textBox32
            // 
            this.textBox32.Location = new System.Drawing.Point(75, 16);
            this.textBox32.Name = "textBox32";
            this.textBox32.Size = new System.Drawing.Size(60, 21);
            this.textBox32.TabIndex = 529;
            // 
            // textBox33
            // 
            this.textBox33.Location = new System.Drawing.Point(140, 16);
            this.textBox33.Name = "textBox33";
            this.textBox33.Size = new System.Drawing.Size(60, 21);
            this.textBox33.TabIndex = 530;
            // 
            // textBox36
            // 
            this.textBox36.Location = new System.Drawing.Point(75, 16);
            this.textBox36.Name = "textBox36";
            this.textBox36.Size = new System.Drawing.Size(60, 21);
            this.textBox36.TabIndex = 531;
            // 
            // textBox37
            // 
            this.textBox37.Location = new System.Drawing.Point(140, 16);
            this.textBox37.Name = "textBox37";
            this.textBox37.Size = new System.Drawing.Size(60, 21);
            this.textBox37.TabIndex = 532;
            // 
            // textBox38
            // 
            this.textBox38.Location = new System.Drawing.Point(205, 2);
            this.textBox38.Name = "textBox38";
            this.textBox38.Size = new System.Drawing.Size(100, 21);
            this.textBox38.TabIndex = 533;
            // 
            // textBox39
            // 
            this.textBox39.Location = new System.Drawing.Point(90, 214);
            this.textBox39.Name = "textBox39";
            this.textBox39.Size = new System.Drawing.Size(80, 21);
            this.textBox39.TabIndex = 534;
            // 
            // textBox40
            // 
            this.textBox40.Location = new System.Drawing.Point(90, 184);
            this.textBox40.Name = "textBox40";
            this.textBox40.Size = new System.Drawing.Size(80, 21);
            this.textBox40.TabIndex = 535;
            // 
            // textBox41
            // 
            this.textBox41.Location = new System.Drawing.Point(175, 214);
            this.textBox41.Name = "textBox41";
            this.textBox41.Size = new System.Drawing.Size(80, 21);
            this.textBox41.TabIndex = 536;
            // 
            // textBox42
            // 
            this.textBox42.Location = new System.Drawing.Point(175, 184);
            this.textBox42.Name = "textBox42";
            this.textBox42.Size = new System.Drawing.Size(80, 21);
            this.textBox42.TabIndex = 537;
            // 
            // textBox43
            // 
            this.textBox43.Location = new System.Drawing.Point(175, 154);
            this.textBox43.Name = "textBox43";
            this.textBox43.Size = new System.Drawing.Size(80, 21);
            this.textBox43.TabIndex = 538;
            // 
            // textBox44
            // 
            this.textBox44.Location = new System.Drawing.Point(90, 154);
            this.textBox44.Name = "textBox44";
            this.textBox44.Size = new System.Drawing.Size(80, 21);
            this.textBox44.TabIndex = 539;
            // 
            // textBox53
            // 
            this.textBox53.Location = new System.Drawing.Point(151, 85);
            this.textBox53.Name = "textBox53";
            this.textBox53.Size = new System.Drawing.Size(140, 21);
            this.textBox53.TabIndex = 540;
            // 
            // textBox60
            // 
            this.textBox60.Location = new System.Drawing.Point(140, 103);
            this.textBox60.Name = "textBox60";
            this.textBox60.Size = new System.Drawing.Size(60, 21);
            this.textBox60.TabIndex = 541;
            // 
            // textBox61
            // 
            this.textBox61.Location = new System.Drawing.Point(255, 103);
            this.textBox61.Name = "textBox61";
            this.textBox61.Size = new System.Drawing.Size(60, 21);
            this.textBox61.TabIndex = 542;
            // 
            // textBox62
            // 
            this.textBox62.Location = new System.Drawing.Point(90, 244);
            this.textBox62.Name = "textBox62";
            this.textBox62.Size = new System.Drawing.Size(80, 21);
            this.textBox62.TabIndex = 543;
            // 
            // textBox63
            // 
            this.textBox63.Location = new System.Drawing.Point(90, 274);
            this.textBox63.Name = "textBox63";
            this.textBox63.Size = new System.Drawing.Size(80, 21);
            this.textBox63.TabIndex = 544;
            // 
            // textBox64
            // 
            this.textBox64.Location = new System.Drawing.Point(90, 304);
            this.textBox64.Name = "textBox64";
            this.textBox64.Size = new System.Drawing.Size(80, 21);
            this.textBox64.TabIndex = 545;
            // 
            // textBox65
            // 
            this.textBox65.Location = new System.Drawing.Point(175, 244);
            this.textBox65.Name = "textBox65";
            this.textBox65.Size = new System.Drawing.Size(80, 21);
            this.textBox65.TabIndex = 546;
            // 
            // textBox66
            // 
            this.textBox66.Location = new System.Drawing.Point(175, 274);
            this.textBox66.Name = "textBox66";
            this.textBox66.Size = new System.Drawing.Size(80, 21);
            this.textBox66.TabIndex = 547;
            // 
            // textBox67
            // 
            this.textBox67.Location = new System.Drawing.Point(175, 304);
            this.textBox67.Name = "textBox67";
            this.textBox67.Size = new System.Drawing.Size(80, 21);
            this.textBox67.TabIndex = 548;
            // 
            // uC_MultiCbbTimeSetting
            // 
            this.uC_MultiCbbTimeSetting.Location = new System.Drawing.Point(5, 336);
            this.uC_MultiCbbTimeSetting.Name = "uC_MultiCbbTimeSetting";
            this.uC_MultiCbbTimeSetting.Size = new System.Drawing.Size(140, 24);
            this.uC_MultiCbbTimeSetting.TabIndex = 549;
            // 
            // uc_DryContactFunction
            // 
            this.uc_DryContactFunction.Location = new System.Drawing.Point(151, 4115);
            this.uc_DryContactFunction.Name = "uc_DryContactFunction";
            this.uc_DryContactFunction.Size = new System.Drawing.Size(140, 24);
            this.uc_DryContactFunction.TabIndex = 550;
            // 
            // button63
            // 
            this.button63.Location = new System.Drawing.Point(204, 31);
            this.button63.Name = "button63";
            this.button63.Size = new System.Drawing.Size(90, 21);
            this.button63.TabIndex = 553;
            this.button63.Text = "AFCI";
            this.button63.UseVisualStyleBackColor = true;
            this.button63.Click += new System.EventHandler(this.button63_Click);
            // 
            // button43
            // 
            this.button43.Location = new System.Drawing.Point(5, 5);
            this.button43.Name = "button43";
            this.button43.Size = new System.Drawing.Size(100, 28);
            this.button43.TabIndex = 0;
            this.button43.Text = "Min";
            this.button43.UseVisualStyleBackColor = true;
            this.button43.Click += new System.EventHandler(this.button43_Click);
            // 
            // button44
            // 
            this.button44.Location = new System.Drawing.Point(111, 5);
            this.button44.Name = "button44";
            this.button44.Size = new System.Drawing.Size(100, 28);
            this.button44.TabIndex = 1;
            this.button44.Text = "Max";
            this.button44.UseVisualStyleBackColor = true;
            this.button44.Click += new System.EventHandler(this.button44_Click);
            // 
            // button45
            // 
            this.button45.Location = new System.Drawing.Point(217, 5);
            this.button45.Name = "button45";
            this.button45.Size = new System.Drawing.Size(100, 28);
            this.button45.TabIndex = 2;
            this.button45.Text = "Close";
            this.button45.UseVisualStyleBackColor = true;
            this.button45.Click += new System.EventHandler(this.button45_Click);
            // 
            // button46
            // 
            this.button46.Location = new System.Drawing.Point(323, 5);
            this.button46.Name = "button46";
            this.button46.Size = new System.Drawing.Size(100, 28);
            this.button46.TabIndex = 3;
            this.button46.Text = "Skin";
            this.button46.UseVisualStyleBackColor = true;
            this.button46.Click += new System.EventHandler(this.button46_Click);
            // 
            // button51
            // 
            this.button51.Location = new System.Drawing.Point(429, 5);
            this.button51.Name = "button51";
            this.button51.Size = new System.Drawing.Size(100, 28);
            this.button51.TabIndex = 4;
            this.button51.Text = "Print";
            this.button51.UseVisualStyleBackColor = true;
            this.button51.Click += new System.EventHandler(this.button51_Click);
            // 
            // panel32
            // 
            this.panel32.Controls.Add(this.label1);
            this.panel32.Controls.Add(this.cbPortName);
            this.panel32.Controls.Add(this.comboBox2);
            this.panel32.Controls.Add(this.combobox_slave);
            this.panel32.Location = new System.Drawing.Point(535, 2);
            this.panel32.Name = "panel32";
            this.panel32.Size = new System.Drawing.Size(400, 32);
            this.panel32.TabIndex = 5;
            // 
            // button47
            // 
            this.button47.Location = new System.Drawing.Point(375, 4);
            this.button47.Name = "button47";
            this.button47.Size = new System.Drawing.Size(70, 28);
            this.button47.TabIndex = 0;
            this.button47.Text = "button47";
            this.button47.UseVisualStyleBackColor = true;
            this.button47.Click += new System.EventHandler(this.button47_Click);
            // 
            // button48
            // 
            this.button48.Location = new System.Drawing.Point(450, 4);
            this.button48.Name = "button48";
            this.button48.Size = new System.Drawing.Size(70, 28);
            this.button48.TabIndex = 1;
            this.button48.Text = "button48";
            this.button48.UseVisualStyleBackColor = true;
            this.button48.Click += new System.EventHandler(this.button48_Click);
            // 
            // button49
            // 
            this.button49.Location = new System.Drawing.Point(525, 4);
            this.button49.Name = "button49";
            this.button49.Size = new System.Drawing.Size(70, 28);
            this.button49.TabIndex = 2;
            this.button49.Text = "button49";
            this.button49.UseVisualStyleBackColor = true;
            this.button49.Click += new System.EventHandler(this.button49_Click);
            // 
            // button50
            // 
            this.button50.Location = new System.Drawing.Point(600, 4);
            this.button50.Name = "button50";
            this.button50.Size = new System.Drawing.Size(70, 28);
            this.button50.TabIndex = 3;
            this.button50.Text = "button50";
            this.button50.UseVisualStyleBackColor = true;
            this.button50.Click += new System.EventHandler(this.button50_Click);
            // 
            // button52
            // 
            this.button52.Location = new System.Drawing.Point(610, 4);
            this.button52.Name = "button52";
            this.button52.Size = new System.Drawing.Size(90, 28);
            this.button52.TabIndex = 4;
            this.button52.Text = "button52";
            this.button52.UseVisualStyleBackColor = true;
            this.button52.Click += new System.EventHandler(this.button52_Click);
            // 
            // button54
            // 
            this.button54.Location = new System.Drawing.Point(705, 4);
            this.button54.Name = "button54";
            this.button54.Size = new System.Drawing.Size(100, 28);
            this.button54.TabIndex = 5;
            this.button54.Text = "button54";
            this.button54.UseVisualStyleBackColor = true;
            this.button54.Click += new System.EventHandler(this.ExportDatagridview1_Click);
            // 
            // button56
            // 
            this.button56.Location = new System.Drawing.Point(5, 5);
            this.button56.Name = "button56";
            this.button56.Size = new System.Drawing.Size(100, 28);
            this.button56.TabIndex = 6;
            this.button56.Text = "Start";
            this.button56.UseVisualStyleBackColor = true;
            this.button56.Click += new System.EventHandler(this.BtnGetEnergy_Click);
            // 
            // btn_ExportEnergy
            // 
            this.btn_ExportEnergy.Location = new System.Drawing.Point(111, 5);
            this.btn_ExportEnergy.Name = "btn_ExportEnergy";
            this.btn_ExportEnergy.Size = new System.Drawing.Size(100, 28);
            this.btn_ExportEnergy.Text = "Export Excel";
            this.btn_ExportEnergy.UseVisualStyleBackColor = true;
            this.btn_ExportEnergy.Click += new System.EventHandler(this.ExportDatagridviewClick);
            // 
            // button57
            // 
            this.button57.Location = new System.Drawing.Point(443, 82);
            this.button57.Name = "button57";
            this.button57.Size = new System.Drawing.Size(100, 28);
            this.button57.TabIndex = 7;
            this.button57.Text = "button57";
            this.button57.UseVisualStyleBackColor = true;
            this.button57.Click += new System.EventHandler(this.button57_Click);
            // 
            // button59
            // 
            this.button59.Location = new System.Drawing.Point(5, 37);
            this.button59.Name = "button59";
            this.button59.Size = new System.Drawing.Size(100, 28);
            this.button59.TabIndex = 8;
            this.button59.Text = "Year";
            this.button59.UseVisualStyleBackColor = true;
            this.button59.Click += new System.EventHandler(this.button59_Click);
            // 
            // button60
            // 
            this.button60.Location = new System.Drawing.Point(111, 37);
            this.button60.Name = "button60";
            this.button60.Size = new System.Drawing.Size(100, 28);
            this.button60.TabIndex = 9;
            this.button60.Text = "Month";
            this.button60.UseVisualStyleBackColor = true;
            this.button60.Click += new System.EventHandler(this.button60_Click);
            // 
            // button61
            // 
            this.button61.Location = new System.Drawing.Point(217, 37);
            this.button61.Name = "button61";
            this.button61.Size = new System.Drawing.Size(100, 28);
            this.button61.TabIndex = 10;
            this.button61.Text = "Day";
            this.button61.UseVisualStyleBackColor = true;
            this.button61.Click += new System.EventHandler(this.button61_Click);
            // 
            // label684
            // 
            this.label684.Location = new System.Drawing.Point(589, 85);
            this.label684.Name = "label684";
            this.label684.Size = new System.Drawing.Size(140, 20);
            this.label684.TabIndex = 11;
            this.label684.Text = "label684";
            // 
            // label711
            // 
            this.label711.Location = new System.Drawing.Point(190, 174);
            this.label711.Name = "label711";
            this.label711.Size = new System.Drawing.Size(180, 20);
            this.label711.TabIndex = 12;
            this.label711.Text = "";
            // 
            // label712
            // 
            this.label712.Location = new System.Drawing.Point(8, 174);
            this.label712.Name = "label712";
            this.label712.Size = new System.Drawing.Size(180, 20);
            this.label712.TabIndex = 13;
            this.label712.Text = "label712";
            // 
            // label714
            // 
            this.label714.Location = new System.Drawing.Point(75, 69);
            this.label714.Name = "label714";
            this.label714.Size = new System.Drawing.Size(100, 20);
            this.label714.TabIndex = 14;
            this.label714.Text = "";
            // 
            // label_EnergyDateT
            // 
            this.label_EnergyDateT.Location = new System.Drawing.Point(5, 69);
            this.label_EnergyDateT.Name = "label_EnergyDateT";
            this.label_EnergyDateT.Size = new System.Drawing.Size(70, 20);
            this.label_EnergyDateT.Text = "Date:";
            // 
            // label_EnergyTotalT
            // 
            this.label_EnergyTotalT.Location = new System.Drawing.Point(181, 69);
            this.label_EnergyTotalT.Name = "label_EnergyTotalT";
            this.label_EnergyTotalT.Size = new System.Drawing.Size(94, 20);
            this.label_EnergyTotalT.Text = "Total:";
            // 
            // label715
            // 
            this.label715.Location = new System.Drawing.Point(275, 69);
            this.label715.Name = "label715";
            this.label715.Size = new System.Drawing.Size(100, 20);
            this.label715.TabIndex = 15;
            this.label715.Text = "";
            // 
            // label718
            // 
            this.label718.Location = new System.Drawing.Point(8, 18);
            this.label718.Name = "label718";
            this.label718.Size = new System.Drawing.Size(180, 20);
            this.label718.TabIndex = 16;
            this.label718.Text = "label718";
            // 
            // label719
            // 
            this.label719.Location = new System.Drawing.Point(8, 44);
            this.label719.Name = "label719";
            this.label719.Size = new System.Drawing.Size(180, 20);
            this.label719.TabIndex = 17;
            this.label719.Text = "label719";
            // 
            // label720
            // 
            this.label720.Location = new System.Drawing.Point(8, 70);
            this.label720.Name = "label720";
            this.label720.Size = new System.Drawing.Size(180, 20);
            this.label720.TabIndex = 18;
            this.label720.Text = "label720";
            // 
            // label721
            // 
            this.label721.Location = new System.Drawing.Point(8, 96);
            this.label721.Name = "label721";
            this.label721.Size = new System.Drawing.Size(180, 20);
            this.label721.TabIndex = 19;
            this.label721.Text = "label721";
            // 
            // label722
            // 
            this.label722.Location = new System.Drawing.Point(8, 122);
            this.label722.Name = "label722";
            this.label722.Size = new System.Drawing.Size(180, 20);
            this.label722.TabIndex = 20;
            this.label722.Text = "label722";
            // 
            // label723
            // 
            this.label723.Location = new System.Drawing.Point(8, 148);
            this.label723.Name = "label723";
            this.label723.Size = new System.Drawing.Size(180, 20);
            this.label723.TabIndex = 21;
            this.label723.Text = "label723";
            // 
            // label726
            // 
            this.label726.Location = new System.Drawing.Point(381, 69);
            this.label726.Name = "label726";
            this.label726.Size = new System.Drawing.Size(140, 20);
            this.label726.TabIndex = 22;
            this.label726.Text = "no data";
            // 
            // label727
            // 
            this.label727.Location = new System.Drawing.Point(5, 130);
            this.label727.Name = "label727";
            this.label727.Size = new System.Drawing.Size(200, 20);
            this.label727.TabIndex = 23;
            this.label727.Text = "label727";
            // 
            // label728
            // 
            this.label728.Location = new System.Drawing.Point(5, 154);
            this.label728.Name = "label728";
            this.label728.Size = new System.Drawing.Size(200, 20);
            this.label728.TabIndex = 24;
            this.label728.Text = "label728";
            // 
            // label729
            // 
            this.label729.Location = new System.Drawing.Point(5, 178);
            this.label729.Name = "label729";
            this.label729.Size = new System.Drawing.Size(200, 20);
            this.label729.TabIndex = 25;
            this.label729.Text = "label729";
            // 
            // label730
            // 
            this.label730.Location = new System.Drawing.Point(190, 18);
            this.label730.Name = "label730";
            this.label730.Size = new System.Drawing.Size(180, 20);
            this.label730.TabIndex = 26;
            this.label730.Text = "";
            // 
            // label731
            // 
            this.label731.Location = new System.Drawing.Point(190, 44);
            this.label731.Name = "label731";
            this.label731.Size = new System.Drawing.Size(180, 20);
            this.label731.TabIndex = 27;
            this.label731.Text = "";
            // 
            // label732
            // 
            this.label732.Location = new System.Drawing.Point(190, 70);
            this.label732.Name = "label732";
            this.label732.Size = new System.Drawing.Size(180, 20);
            this.label732.TabIndex = 28;
            this.label732.Text = "";
            // 
            // label733
            // 
            this.label733.Location = new System.Drawing.Point(190, 96);
            this.label733.Name = "label733";
            this.label733.Size = new System.Drawing.Size(180, 20);
            this.label733.TabIndex = 29;
            this.label733.Text = "";
            // 
            // label734
            // 
            this.label734.Location = new System.Drawing.Point(190, 122);
            this.label734.Name = "label734";
            this.label734.Size = new System.Drawing.Size(180, 20);
            this.label734.TabIndex = 30;
            this.label734.Text = "";
            // 
            // label735
            // 
            this.label735.Location = new System.Drawing.Point(190, 148);
            this.label735.Name = "label735";
            this.label735.Size = new System.Drawing.Size(180, 20);
            this.label735.TabIndex = 31;
            this.label735.Text = "";
            // 
            // label736
            // 
            this.label736.Location = new System.Drawing.Point(5, 202);
            this.label736.Name = "label736";
            this.label736.Size = new System.Drawing.Size(200, 20);
            this.label736.TabIndex = 32;
            this.label736.Text = "label736";
            // 
            // label737
            // 
            this.label737.Location = new System.Drawing.Point(5, 226);
            this.label737.Name = "label737";
            this.label737.Size = new System.Drawing.Size(200, 20);
            this.label737.TabIndex = 33;
            this.label737.Text = "label737";
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(515, 3);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(100, 28);
            this.button9.TabIndex = 0;
            this.button9.Text = "button9";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // label162
            // 
            this.label162.Location = new System.Drawing.Point(5, 112);
            this.label162.Name = "label162";
            this.label162.Size = new System.Drawing.Size(100, 20);
            this.label162.TabIndex = 1;
            this.label162.Text = "label162";
            // 
            // uC_MultiCbbModbusSend
            // 
            this.uC_MultiCbbModbusSend.Location = new System.Drawing.Point(257, 5);
            this.uC_MultiCbbModbusSend.Name = "uC_MultiCbbModbusSend";
            this.uC_MultiCbbModbusSend.Size = new System.Drawing.Size(140, 24);
            this.uC_MultiCbbModbusSend.TabIndex = 2;
            // 
            // cbPortName
            // 
            this.cbPortName.Location = new System.Drawing.Point(60, 4);
            this.cbPortName.Name = "cbPortName";
            this.cbPortName.Size = new System.Drawing.Size(140, 20);
            this.cbPortName.TabIndex = 0;
            this.cbPortName.DropDown += new System.EventHandler(this.comboBoxSeriaPort_DropDown);
            this.cbPortName.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeriaPort_SelectedIndexChanged_1);
            // 
            // checkBox6
            // 
            this.checkBox6.Location = new System.Drawing.Point(6, 18);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(66, 20);
            this.checkBox6.TabIndex = 1;
            this.checkBox6.Text = "checkBox6";
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // comboBox2
            // 
            // the baud rates the program's other serial settings offer (UC_SerialportControl, FrmUpdater)
            this.comboBox2.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            this.comboBox2.Location = new System.Drawing.Point(205, 4);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(95, 20);
            this.comboBox2.TabIndex = 2;
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox_BoudRate_SelectedIndexChanged_1);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 100);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 20);
            this.label10.TabIndex = 3;
            this.label10.Text = "label10";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(5, 60);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(80, 20);
            this.label11.TabIndex = 4;
            this.label11.Text = "label11";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(5, 80);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(80, 20);
            this.label12.TabIndex = 5;
            this.label12.Text = "label12";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(5, 120);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 20);
            this.label13.TabIndex = 6;
            this.label13.Text = "label13";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 128);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(120, 17);
            this.label14.TabIndex = 7;
            this.label14.Text = "label14";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 35);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(56, 17);
            this.label15.TabIndex = 8;
            this.label15.Text = "label15";
            // 
            // label157
            // 
            this.label157.Location = new System.Drawing.Point(420, 112);
            this.label157.Name = "label157";
            this.label157.Size = new System.Drawing.Size(300, 20);
            this.label157.TabIndex = 9;
            this.label157.Text = "label157";
            // 
            // label158
            // 
            this.label158.Location = new System.Drawing.Point(110, 136);
            this.label158.Name = "label158";
            this.label158.Size = new System.Drawing.Size(300, 20);
            this.label158.TabIndex = 10;
            this.label158.Text = "label158";
            // 
            // label159
            // 
            this.label159.Location = new System.Drawing.Point(420, 136);
            this.label159.Name = "label159";
            this.label159.Size = new System.Drawing.Size(300, 20);
            this.label159.TabIndex = 11;
            this.label159.Text = "label159";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(6, 55);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(56, 17);
            this.label16.TabIndex = 12;
            this.label16.Text = "label16";
            // 
            // label160
            // 
            this.label160.Location = new System.Drawing.Point(151, 53);
            this.label160.Name = "label160";
            this.label160.Size = new System.Drawing.Size(140, 20);
            this.label160.TabIndex = 13;
            this.label160.Text = "label160";
            // 
            // label161
            // 
            this.label161.Location = new System.Drawing.Point(110, 112);
            this.label161.Name = "label161";
            this.label161.Size = new System.Drawing.Size(300, 20);
            this.label161.TabIndex = 14;
            this.label161.Text = "label161";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(6, 88);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(80, 17);
            this.label17.TabIndex = 15;
            this.label17.Text = "label17";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(6, 106);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 17);
            this.label18.TabIndex = 16;
            this.label18.Text = "label18";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(735, 53);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(140, 20);
            this.label20.TabIndex = 17;
            this.label20.Text = "label20";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(5, 77);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(140, 20);
            this.label21.TabIndex = 18;
            this.label21.Text = "label21";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(120, 16);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 17);
            this.label22.TabIndex = 19;
            this.label22.Text = "label22";
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(6, 16);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(110, 17);
            this.label23.TabIndex = 20;
            this.label23.Text = "label23";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(6, 34);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(110, 17);
            this.label24.TabIndex = 21;
            this.label24.Text = "label24";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(589, 77);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(140, 20);
            this.label25.TabIndex = 22;
            this.label25.Text = "label25";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(735, 77);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(140, 20);
            this.label26.TabIndex = 23;
            this.label26.Text = "label26";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(5, 101);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(140, 20);
            this.label27.TabIndex = 24;
            this.label27.Text = "label27";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(151, 101);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(140, 20);
            this.label28.TabIndex = 25;
            this.label28.Text = "label28";
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(297, 101);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(140, 20);
            this.label29.TabIndex = 26;
            this.label29.Text = "label29";
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(443, 101);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(140, 20);
            this.label30.TabIndex = 27;
            this.label30.Text = "label30";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(589, 101);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(140, 20);
            this.label31.TabIndex = 28;
            this.label31.Text = "label31";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(735, 101);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(140, 20);
            this.label32.TabIndex = 29;
            this.label32.Text = "label32";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(5, 125);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(140, 20);
            this.label33.TabIndex = 30;
            this.label33.Text = "label33";
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(151, 125);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(140, 20);
            this.label35.TabIndex = 31;
            this.label35.Text = "label35";
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(297, 125);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(140, 20);
            this.label36.TabIndex = 32;
            this.label36.Text = "label36";
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(443, 125);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(140, 20);
            this.label37.TabIndex = 33;
            this.label37.Text = "label37";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(589, 125);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(140, 20);
            this.label39.TabIndex = 34;
            this.label39.Text = "label39";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(735, 125);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(140, 20);
            this.label40.TabIndex = 35;
            this.label40.Text = "label40";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(5, 149);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(140, 20);
            this.label41.TabIndex = 36;
            this.label41.Text = "label41";
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(151, 149);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(140, 20);
            this.label42.TabIndex = 37;
            this.label42.Text = "label42";
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(297, 149);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(140, 20);
            this.label43.TabIndex = 38;
            this.label43.Text = "label43";
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(443, 149);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(140, 20);
            this.label44.TabIndex = 39;
            this.label44.Text = "label44";
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(589, 149);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(140, 20);
            this.label46.TabIndex = 40;
            this.label46.Text = "label46";
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(120, 34);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(100, 17);
            this.label47.TabIndex = 41;
            this.label47.Text = "label47";
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(120, 52);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(100, 17);
            this.label48.TabIndex = 42;
            this.label48.Text = "label48";
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(120, 70);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(100, 17);
            this.label49.TabIndex = 43;
            this.label49.Text = "label49";
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(120, 88);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(100, 17);
            this.label50.TabIndex = 44;
            this.label50.Text = "label50";
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(120, 106);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(100, 17);
            this.label51.TabIndex = 45;
            this.label51.Text = "label51";
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(120, 124);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(100, 17);
            this.label52.TabIndex = 46;
            this.label52.Text = "label52";
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(120, 142);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(100, 17);
            this.label53.TabIndex = 47;
            this.label53.Text = "label53";
            // 
            // checkBox69
            // 
            this.checkBox69.Location = new System.Drawing.Point(5, 5);
            this.checkBox69.Name = "checkBox69";
            this.checkBox69.Size = new System.Drawing.Size(140, 20);
            this.checkBox69.TabIndex = 0;
            this.checkBox69.Text = "checkBox69";
            this.checkBox69.UseVisualStyleBackColor = true;
            // 
            // checkBox70
            // 
            this.checkBox70.Location = new System.Drawing.Point(151, 5);
            this.checkBox70.Name = "checkBox70";
            this.checkBox70.Size = new System.Drawing.Size(140, 20);
            this.checkBox70.TabIndex = 1;
            this.checkBox70.Text = "checkBox70";
            this.checkBox70.UseVisualStyleBackColor = true;
            // 
            // checkBox71
            // 
            this.checkBox71.Location = new System.Drawing.Point(297, 5);
            this.checkBox71.Name = "checkBox71";
            this.checkBox71.Size = new System.Drawing.Size(140, 20);
            this.checkBox71.TabIndex = 2;
            this.checkBox71.Text = "checkBox71";
            this.checkBox71.UseVisualStyleBackColor = true;
            // 
            // checkBox72
            // 
            this.checkBox72.Location = new System.Drawing.Point(443, 5);
            this.checkBox72.Name = "checkBox72";
            this.checkBox72.Size = new System.Drawing.Size(140, 20);
            this.checkBox72.TabIndex = 3;
            this.checkBox72.Text = "checkBox72";
            this.checkBox72.UseVisualStyleBackColor = true;
            // 
            // checkBox73
            // 
            this.checkBox73.Location = new System.Drawing.Point(589, 5);
            this.checkBox73.Name = "checkBox73";
            this.checkBox73.Size = new System.Drawing.Size(140, 20);
            this.checkBox73.TabIndex = 4;
            this.checkBox73.Text = "checkBox73";
            this.checkBox73.UseVisualStyleBackColor = true;
            // 
            // checkBox74
            // 
            this.checkBox74.Location = new System.Drawing.Point(735, 5);
            this.checkBox74.Name = "checkBox74";
            this.checkBox74.Size = new System.Drawing.Size(140, 20);
            this.checkBox74.TabIndex = 5;
            this.checkBox74.Text = "checkBox74";
            this.checkBox74.UseVisualStyleBackColor = true;
            // 
            // checkBox75
            // 
            this.checkBox75.Location = new System.Drawing.Point(5, 29);
            this.checkBox75.Name = "checkBox75";
            this.checkBox75.Size = new System.Drawing.Size(140, 20);
            this.checkBox75.TabIndex = 6;
            this.checkBox75.Text = "checkBox75";
            this.checkBox75.UseVisualStyleBackColor = true;
            // 
            // checkBox76
            // 
            this.checkBox76.Location = new System.Drawing.Point(151, 29);
            this.checkBox76.Name = "checkBox76";
            this.checkBox76.Size = new System.Drawing.Size(140, 20);
            this.checkBox76.TabIndex = 7;
            this.checkBox76.Text = "checkBox76";
            this.checkBox76.UseVisualStyleBackColor = true;
            // 
            // checkBox77
            // 
            this.checkBox77.Location = new System.Drawing.Point(297, 29);
            this.checkBox77.Name = "checkBox77";
            this.checkBox77.Size = new System.Drawing.Size(140, 20);
            this.checkBox77.TabIndex = 8;
            this.checkBox77.Text = "checkBox77";
            this.checkBox77.UseVisualStyleBackColor = true;
            // 
            // checkBox78
            // 
            this.checkBox78.Location = new System.Drawing.Point(443, 29);
            this.checkBox78.Name = "checkBox78";
            this.checkBox78.Size = new System.Drawing.Size(140, 20);
            this.checkBox78.TabIndex = 9;
            this.checkBox78.Text = "checkBox78";
            this.checkBox78.UseVisualStyleBackColor = true;
            // 
            // checkBox79
            // 
            this.checkBox79.Location = new System.Drawing.Point(589, 29);
            this.checkBox79.Name = "checkBox79";
            this.checkBox79.Size = new System.Drawing.Size(140, 20);
            this.checkBox79.TabIndex = 10;
            this.checkBox79.Text = "checkBox79";
            this.checkBox79.UseVisualStyleBackColor = true;
            this.checkBox79.CheckedChanged += new System.EventHandler(this.checkBox79_CheckedChanged);
            // 
            // checkBox80
            // 
            this.checkBox80.Location = new System.Drawing.Point(735, 29);
            this.checkBox80.Name = "checkBox80";
            this.checkBox80.Size = new System.Drawing.Size(140, 20);
            this.checkBox80.TabIndex = 11;
            this.checkBox80.Text = "checkBox80";
            this.checkBox80.UseVisualStyleBackColor = true;
            this.checkBox80.CheckedChanged += new System.EventHandler(this.checkBox80_CheckedChanged);
            // 
            // checkBox81
            // 
            this.checkBox81.Location = new System.Drawing.Point(5, 53);
            this.checkBox81.Name = "checkBox81";
            this.checkBox81.Size = new System.Drawing.Size(140, 20);
            this.checkBox81.TabIndex = 12;
            this.checkBox81.Text = "checkBox81";
            this.checkBox81.UseVisualStyleBackColor = true;
            this.checkBox81.CheckedChanged += new System.EventHandler(this.checkBox81_CheckedChanged);
            // 
            // label705
            // 
            this.label705.Location = new System.Drawing.Point(151, 53);
            this.label705.Name = "label705";
            this.label705.Size = new System.Drawing.Size(140, 20);
            this.label705.TabIndex = 13;
            this.label705.Text = "label705";
            this.label705.Click += new System.EventHandler(this.label705_Click);
            // 
            // label706
            // 
            this.label706.Location = new System.Drawing.Point(297, 53);
            this.label706.Name = "label706";
            this.label706.Size = new System.Drawing.Size(140, 20);
            this.label706.TabIndex = 14;
            this.label706.Text = "label706";
            // 
            // label707
            // 
            this.label707.Location = new System.Drawing.Point(443, 53);
            this.label707.Name = "label707";
            this.label707.Size = new System.Drawing.Size(140, 20);
            this.label707.TabIndex = 15;
            this.label707.Text = "label707";
            // 
            // label708
            // 
            this.label708.Location = new System.Drawing.Point(589, 53);
            this.label708.Name = "label708";
            this.label708.Size = new System.Drawing.Size(140, 20);
            this.label708.TabIndex = 16;
            this.label708.Text = "label708";
            this.label708.Click += new System.EventHandler(this.label708_Click);
            // 
            // label709
            // 
            this.label709.Location = new System.Drawing.Point(735, 53);
            this.label709.Name = "label709";
            this.label709.Size = new System.Drawing.Size(140, 20);
            this.label709.TabIndex = 17;
            this.label709.Text = "label709";
            this.label709.Click += new System.EventHandler(this.label709_Click);
            // 
            // radioButtonAFFT
            // 
            this.radioButtonAFFT.Location = new System.Drawing.Point(5, 5);
            this.radioButtonAFFT.Name = "radioButtonAFFT";
            this.radioButtonAFFT.Size = new System.Drawing.Size(140, 20);
            this.radioButtonAFFT.TabIndex = 0;
            this.radioButtonAFFT.Text = "radioButtonAFFT";
            this.radioButtonAFFT.UseVisualStyleBackColor = true;
            this.radioButtonAFFT.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // radioButtonAStrength
            // 
            this.radioButtonAStrength.Location = new System.Drawing.Point(151, 5);
            this.radioButtonAStrength.Name = "radioButtonAStrength";
            this.radioButtonAStrength.Size = new System.Drawing.Size(140, 20);
            this.radioButtonAStrength.TabIndex = 1;
            this.radioButtonAStrength.Text = "radioButtonAStrength";
            this.radioButtonAStrength.UseVisualStyleBackColor = true;
            this.radioButtonAStrength.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButtonBStrength
            // 
            this.radioButtonBStrength.Location = new System.Drawing.Point(297, 5);
            this.radioButtonBStrength.Name = "radioButtonBStrength";
            this.radioButtonBStrength.Size = new System.Drawing.Size(140, 20);
            this.radioButtonBStrength.TabIndex = 2;
            this.radioButtonBStrength.Text = "radioButtonBStrength";
            this.radioButtonBStrength.UseVisualStyleBackColor = true;
            this.radioButtonBStrength.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageBDCInfo);
            this.tabControl1.Controls.Add(this.tabPageFaultInfo);
            this.tabControl1.Location = new System.Drawing.Point(5, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(600, 300);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageBDCInfo
            // 
            this.tabPageBDCInfo.Name = "tabPageBDCInfo";
            this.tabPageBDCInfo.Text = "tabPageBDCInfo";
            // 
            // tabPageFaultInfo
            // 
            this.tabPageFaultInfo.Name = "tabPageFaultInfo";
            this.tabPageFaultInfo.Text = "tabPageFaultInfo";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.button43);
            this.panel5.Controls.Add(this.button44);
            this.panel5.Controls.Add(this.button45);
            this.panel5.Controls.Add(this.button46);
            this.panel5.Controls.Add(this.button51);
            this.panel5.Controls.Add(this.panel32);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1100, 36);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Location = new System.Drawing.Point(0, 36);
            this.splitContainer2.Size = new System.Drawing.Size(1100, 644);
            this.splitContainer2.SplitterDistance = 253;
            this.splitContainer2.Panel1.Controls.Add(this.panel3);
            this.panel3.Controls.Add(this.BtnEventlog);
            this.panel3.Controls.Add(this.Btn_DeviceInfo);
            this.panel3.Controls.Add(this.Btn_HistoryBattery);
            this.panel3.Controls.Add(this.Btn_SetConfig);
            this.panel3.Controls.Add(this.btn_SPHdebug);
            this.panel3.Controls.Add(this.button55);
            this.panel3.Controls.Add(this.buttonModbusTest);
            this.panel3.Controls.Add(this.buttonProductSetting);
            this.panel3.Controls.Add(this.buttonRecord);
            this.panel3.Controls.Add(this.button_AFCI);
            this.panel3.Controls.Add(this.button_HistoryData);
            this.panel3.Controls.Add(this.button_ParameterOrder);
            this.panel3.Controls.Add(this.button_smartTest);
            this.panel3.Controls.Add(this.button_timeSetting);
            this.panel3.Controls.Add(this.buttonautoTest);
            this.splitContainer2.Panel2.Controls.Add(this.Pl_safety);
            this.splitContainer2.Panel2.Controls.Add(this.panel10);
            this.splitContainer2.Panel2.Controls.Add(this.panel11);
            this.splitContainer2.Panel2.Controls.Add(this.panel12);
            this.splitContainer2.Panel2.Controls.Add(this.panel13);
            this.splitContainer2.Panel2.Controls.Add(this.panel14);
            this.splitContainer2.Panel2.Controls.Add(this.panel17);
            this.splitContainer2.Panel2.Controls.Add(this.panel18);
            this.splitContainer2.Panel2.Controls.Add(this.panel22);
            this.splitContainer2.Panel2.Controls.Add(this.panel23);
            this.splitContainer2.Panel2.Controls.Add(this.panel25);
            this.splitContainer2.Panel2.Controls.Add(this.panel26);
            this.splitContainer2.Panel2.Controls.Add(this.panel27);
            this.splitContainer2.Panel2.Controls.Add(this.panel28);
            this.splitContainer2.Panel2.Controls.Add(this.panel30);
            this.splitContainer2.Panel2.Controls.Add(this.panel31);
            this.splitContainer2.Panel2.Controls.Add(this.panel4);
            this.splitContainer2.Panel2.Controls.Add(this.panel6);
            this.splitContainer2.Panel2.Controls.Add(this.panel7);
            this.splitContainer2.Panel2.Controls.Add(this.panel8);
            this.splitContainer2.Panel2.Controls.Add(this.panel9);
            this.splitContainer2.Panel2.Controls.Add(this.pl_Paraconfig);
            this.splitContainer2.Panel2.Controls.Add(this.pl_RecordFile);
            this.splitContainer2.Panel2.Controls.Add(this.pl_SPHDebug);
            this.splitContainer2.Panel2.Controls.Add(this.pl_SetConfig);
            this.splitContainer2.Panel2.Controls.Add(this.pl_autoTest);
            this.splitContainer2.Panel2.Controls.Add(this.pl_historyDataRecord);
            this.splitContainer2.Panel2.Controls.Add(this.pl_safetyPara);
            this.splitContainer2.Panel2.Controls.Add(this.pl_timeSetting);
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage_1);

            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 680);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.menuStrip2);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "ShineBus";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            this.Pl_safety.ResumeLayout(false);
            this.Spc_safetyPara.Panel1.ResumeLayout(false);
            this.Spc_safetyPara.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Spc_safetyPara)).EndInit();
            this.Spc_safetyPara.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox17.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.groupBox23.ResumeLayout(false);
            this.groupBox24.ResumeLayout(false);
            this.groupBox25.ResumeLayout(false);
            this.groupBox26.ResumeLayout(false);
            this.groupBox27.ResumeLayout(false);
            this.groupBox28.ResumeLayout(false);
            this.groupBox29.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox30.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.groupBox33.ResumeLayout(false);
            this.groupBox34.ResumeLayout(false);
            this.groupBox35.ResumeLayout(false);
            this.groupBox36.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.panel19.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            this.panel21.ResumeLayout(false);
            this.panel22.ResumeLayout(false);
            this.panel23.ResumeLayout(false);
            this.panel25.ResumeLayout(false);
            this.panel26.ResumeLayout(false);
            this.panel27.ResumeLayout(false);
            this.panel28.ResumeLayout(false);
            this.panel29.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel30.ResumeLayout(false);
            this.panel31.ResumeLayout(false);
            this.panel32.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel89.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel93.ResumeLayout(false);
            this.panel94.ResumeLayout(false);
            this.panelSwitchINV.ResumeLayout(false);
            this.panel_DiffCode.ResumeLayout(false);
            this.panel_ModualInfo.ResumeLayout(false);
            this.panel_SetAddr.ResumeLayout(false);
            this.panel_TimeSettingTop.ResumeLayout(false);
            this.panel_WITGenPort.ResumeLayout(false);
            this.panel_sph_pv3.ResumeLayout(false);
            this.pl_ComboboxSlave.ResumeLayout(false);
            this.pl_Electric.ResumeLayout(false);
            this.pl_Paraconfig.ResumeLayout(false);
            this.pl_RecordFile.ResumeLayout(false);
            this.pl_SPHDebug.ResumeLayout(false);
            this.pl_SPH_Electric.ResumeLayout(false);
            this.pl_SetConfig.ResumeLayout(false);
            this.pl_autoTest.ResumeLayout(false);
            this.pl_historyDataRecord.ResumeLayout(false);
            this.pl_pv1.ResumeLayout(false);
            this.pl_pv2.ResumeLayout(false);
            this.pl_safetyPara.ResumeLayout(false);
            this.pl_sphdebugmodel.ResumeLayout(false);
            this.pl_timeSetting.ResumeLayout(false);
            this.plflow.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageBDCInfo.ResumeLayout(false);
            this.tabPageFaultInfo.ResumeLayout(false);
            this.tableLayoutPanel14.ResumeLayout(false);
            this.tableLayoutPanel24.ResumeLayout(false);
            this.tableLayoutPanel28.ResumeLayout(false);
            this.tableLayoutPanel29.ResumeLayout(false);
            this.tableLayoutPanel32.ResumeLayout(false);
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel_AC_Outgrid.ResumeLayout(false);
            this.tableLayoutPanel_interval.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button BtnConfigSet;
        public System.Windows.Forms.Button BtnEventlog;
        private System.Windows.Forms.Button BtnGetFFT;
        private System.Windows.Forms.Button BtnParaInfo;
        private System.Windows.Forms.Button BtnReadDeviceInfo;
        public System.Windows.Forms.Button Btn_DeviceInfo;
        public System.Windows.Forms.Button Btn_HistoryBattery;
        public System.Windows.Forms.Button Btn_SetConfig;
        private System.Windows.Forms.Button BtnsetCorrection;
        public System.Windows.Forms.ToolStripMenuItem DeviceStripMenuItem;
        private System.Windows.Forms.Label Label_outPutDeviceFrm;
        private System.Windows.Forms.Panel Pl_safety;
        private System.Windows.Forms.Label SPHACInfo;
        private System.Windows.Forms.SplitContainer Spc_safetyPara;
        private System.Windows.Forms.Button btn_SPHdebug;
        private System.Windows.Forms.Button btn_read;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.Button button19;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button20;
        private System.Windows.Forms.Button button34;
        private System.Windows.Forms.Button button36;
        private System.Windows.Forms.Button button37;
        private System.Windows.Forms.Button button38;
        private System.Windows.Forms.Button button39;
        private System.Windows.Forms.Button button40;
        private System.Windows.Forms.Button button41;
        private System.Windows.Forms.Button button43;
        private System.Windows.Forms.Button button44;
        private System.Windows.Forms.Button button45;
        private System.Windows.Forms.Button button46;
        private System.Windows.Forms.Button button47;
        private System.Windows.Forms.Button button48;
        private System.Windows.Forms.Button button49;
        private System.Windows.Forms.Button button50;
        private System.Windows.Forms.Button button51;
        private System.Windows.Forms.Button button52;
        private System.Windows.Forms.Button button54;
        public System.Windows.Forms.Button button55;
        private System.Windows.Forms.Button button56;
        private System.Windows.Forms.Button button57;
        private System.Windows.Forms.Button button59;
        private System.Windows.Forms.Button btn_ExportEnergy;
        private System.Windows.Forms.Button button60;
        private System.Windows.Forms.Button button61;
        private System.Windows.Forms.Button button62;
        private System.Windows.Forms.Button button65;
        private System.Windows.Forms.Button button66;
        private System.Windows.Forms.Button button67;
        private System.Windows.Forms.Button button68;
        private System.Windows.Forms.Button button69;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button70;
        private System.Windows.Forms.Button button74;
        private System.Windows.Forms.Button button9;
        public System.Windows.Forms.Button buttonModbusTest;
        public System.Windows.Forms.Button buttonProductSetting;
        public System.Windows.Forms.Button buttonRecord;
        private System.Windows.Forms.Button button_AFCI;
        private System.Windows.Forms.Button button_AutoTestLog;
        public System.Windows.Forms.Button button_HistoryData;
        private System.Windows.Forms.Button button_NotSetBaud;
        public System.Windows.Forms.Button button_ParameterOrder;
        private System.Windows.Forms.Button button_UpdateWithClearSysInfo;
        public System.Windows.Forms.Button button_smartTest;
        public System.Windows.Forms.Button button_timeSetting;
        public System.Windows.Forms.Button buttonautoTest;
        private System.Windows.Forms.Button buttonhh;
        private System.Windows.Forms.ComboBox cbPortName;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart2;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart3;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart4;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart5;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox100;
        private System.Windows.Forms.CheckBox checkBox101;
        private System.Windows.Forms.CheckBox checkBox102;
        private System.Windows.Forms.CheckBox checkBox103;
        private System.Windows.Forms.CheckBox checkBox104;
        private System.Windows.Forms.CheckBox checkBox105;
        private System.Windows.Forms.CheckBox checkBox106;
        private System.Windows.Forms.CheckBox checkBox107;
        private System.Windows.Forms.CheckBox checkBox108;
        private System.Windows.Forms.CheckBox checkBox109;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox110;
        private System.Windows.Forms.CheckBox checkBox111;
        private System.Windows.Forms.CheckBox checkBox112;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.CheckBox checkBox15;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.CheckBox checkBox17;
        private System.Windows.Forms.CheckBox checkBox18;
        private System.Windows.Forms.CheckBox checkBox19;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox20;
        private System.Windows.Forms.CheckBox checkBox21;
        private System.Windows.Forms.CheckBox checkBox22;
        private System.Windows.Forms.CheckBox checkBox23;
        private System.Windows.Forms.CheckBox checkBox24;
        private System.Windows.Forms.CheckBox checkBox25;
        private System.Windows.Forms.CheckBox checkBox26;
        private System.Windows.Forms.CheckBox checkBox27;
        private System.Windows.Forms.CheckBox checkBox28;
        private System.Windows.Forms.CheckBox checkBox29;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox30;
        private System.Windows.Forms.CheckBox checkBox31;
        private System.Windows.Forms.CheckBox checkBox32;
        private System.Windows.Forms.CheckBox checkBox33;
        private System.Windows.Forms.CheckBox checkBox34;
        private System.Windows.Forms.CheckBox checkBox35;
        private System.Windows.Forms.CheckBox checkBox36;
        private System.Windows.Forms.CheckBox checkBox37;
        private System.Windows.Forms.CheckBox checkBox38;
        private System.Windows.Forms.CheckBox checkBox39;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox40;
        private System.Windows.Forms.CheckBox checkBox41;
        private System.Windows.Forms.CheckBox checkBox42;
        private System.Windows.Forms.CheckBox checkBox43;
        private System.Windows.Forms.CheckBox checkBox44;
        private System.Windows.Forms.CheckBox checkBox45;
        private System.Windows.Forms.CheckBox checkBox46;
        private System.Windows.Forms.CheckBox checkBox47;
        private System.Windows.Forms.CheckBox checkBox48;
        private System.Windows.Forms.CheckBox checkBox49;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox50;
        private System.Windows.Forms.CheckBox checkBox51;
        private System.Windows.Forms.CheckBox checkBox52;
        private System.Windows.Forms.CheckBox checkBox53;
        private System.Windows.Forms.CheckBox checkBox54;
        private System.Windows.Forms.CheckBox checkBox55;
        private System.Windows.Forms.CheckBox checkBox56;
        private System.Windows.Forms.CheckBox checkBox57;
        private System.Windows.Forms.CheckBox checkBox58;
        private System.Windows.Forms.CheckBox checkBox59;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox60;
        private System.Windows.Forms.CheckBox checkBox61;
        private System.Windows.Forms.CheckBox checkBox62;
        private System.Windows.Forms.CheckBox checkBox63;
        private System.Windows.Forms.CheckBox checkBox64;
        private System.Windows.Forms.CheckBox checkBox65;
        private System.Windows.Forms.CheckBox checkBox66;
        private System.Windows.Forms.CheckBox checkBox67;
        private System.Windows.Forms.CheckBox checkBox68;
        private System.Windows.Forms.CheckBox checkBox69;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox70;
        private System.Windows.Forms.CheckBox checkBox71;
        private System.Windows.Forms.CheckBox checkBox72;
        private System.Windows.Forms.CheckBox checkBox73;
        private System.Windows.Forms.CheckBox checkBox74;
        private System.Windows.Forms.CheckBox checkBox75;
        private System.Windows.Forms.CheckBox checkBox76;
        private System.Windows.Forms.CheckBox checkBox77;
        private System.Windows.Forms.CheckBox checkBox78;
        private System.Windows.Forms.CheckBox checkBox79;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox80;
        private System.Windows.Forms.CheckBox checkBox81;
        private System.Windows.Forms.CheckBox checkBox82;
        private System.Windows.Forms.CheckBox checkBox83;
        private System.Windows.Forms.CheckBox checkBox84;
        private System.Windows.Forms.CheckBox checkBox85;
        private System.Windows.Forms.CheckBox checkBox86;
        private System.Windows.Forms.CheckBox checkBox87;
        private System.Windows.Forms.CheckBox checkBox88;
        private System.Windows.Forms.CheckBox checkBox89;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox90;
        private System.Windows.Forms.CheckBox checkBox91;
        private System.Windows.Forms.CheckBox checkBox92;
        private System.Windows.Forms.CheckBox checkBox93;
        private System.Windows.Forms.CheckBox checkBox94;
        private System.Windows.Forms.CheckBox checkBox95;
        private System.Windows.Forms.CheckBox checkBox96;
        private System.Windows.Forms.CheckBox checkBox97;
        private System.Windows.Forms.CheckBox checkBox98;
        private System.Windows.Forms.CheckBox checkBox99;
        private System.Windows.Forms.CheckBox checkBox_ClearSysInfo;
        private System.Windows.Forms.CheckBox checkBox_UpdateDiff;
        private System.Windows.Forms.CheckBox checkBox_VisibleDiffcode;
        private System.Windows.Forms.CheckBox checkBox_updatetips;
        private System.Windows.Forms.ComboBox comboBox10;
        private System.Windows.Forms.ComboBox comboBox11;
        private System.Windows.Forms.ComboBox comboBox12;
        private System.Windows.Forms.ComboBox comboBox13;
        private System.Windows.Forms.ComboBox comboBox14;
        private System.Windows.Forms.ComboBox comboBox15;
        private System.Windows.Forms.ComboBox comboBox16;
        private System.Windows.Forms.ComboBox comboBox17;
        private System.Windows.Forms.ComboBox comboBox18;
        private System.Windows.Forms.ComboBox comboBox19;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.ComboBox comboBox20;
        private System.Windows.Forms.ComboBox comboBox21;
        private System.Windows.Forms.ComboBox comboBox22;
        private System.Windows.Forms.ComboBox comboBox23;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.ComboBox comboBox5;
        private System.Windows.Forms.ComboBox comboBox6;
        private System.Windows.Forms.ComboBox comboBox7;
        private System.Windows.Forms.ComboBox comboBox8;
        private System.Windows.Forms.ComboBox comboBox9;
        private System.Windows.Forms.ComboBox combobox_slave;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.DataGridView dataGridView3;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.DateTimePicker dateTimePicker3;
        private ShineBus.UI.EmsUi emsUi1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.GroupBox groupBox23;
        private System.Windows.Forms.GroupBox groupBox24;
        private System.Windows.Forms.GroupBox groupBox25;
        private System.Windows.Forms.GroupBox groupBox26;
        private System.Windows.Forms.GroupBox groupBox27;
        private System.Windows.Forms.GroupBox groupBox28;
        private System.Windows.Forms.GroupBox groupBox29;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox30;
        private System.Windows.Forms.GroupBox groupBox31;
        private System.Windows.Forms.GroupBox groupBox33;
        private System.Windows.Forms.GroupBox groupBox34;
        private System.Windows.Forms.GroupBox groupBox35;
        private System.Windows.Forms.GroupBox groupBox36;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.Label label103;
        private System.Windows.Forms.Label label104;
        private System.Windows.Forms.Label label105;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label110;
        private System.Windows.Forms.Label label114;
        private System.Windows.Forms.Label label115;
        private System.Windows.Forms.Label label116;
        private System.Windows.Forms.Label label117;
        private System.Windows.Forms.Label label118;
        private System.Windows.Forms.Label label119;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label120;
        private System.Windows.Forms.Label label121;
        private System.Windows.Forms.Label label122;
        private System.Windows.Forms.Label label123;
        private System.Windows.Forms.Label label124;
        private System.Windows.Forms.Label label125;
        private System.Windows.Forms.Label label126;
        private System.Windows.Forms.Label label127;
        private System.Windows.Forms.Label label128;
        private System.Windows.Forms.Label label129;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label130;
        private System.Windows.Forms.Label label131;
        private System.Windows.Forms.Label label132;
        private System.Windows.Forms.Label label133;
        private System.Windows.Forms.Label label134;
        private System.Windows.Forms.Label label136;
        private System.Windows.Forms.Label label137;
        private System.Windows.Forms.Label label138;
        private System.Windows.Forms.Label label139;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label140;
        private System.Windows.Forms.Label label141;
        private System.Windows.Forms.Label label142;
        private System.Windows.Forms.Label label143;
        private System.Windows.Forms.Label label144;
        private System.Windows.Forms.Label label145;
        private System.Windows.Forms.Label label146;
        private System.Windows.Forms.Label label147;
        private System.Windows.Forms.Label label148;
        private System.Windows.Forms.Label label149;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label150;
        private System.Windows.Forms.Label label151;
        private System.Windows.Forms.Label label153;
        private System.Windows.Forms.Label label154;
        private System.Windows.Forms.Label label155;
        private System.Windows.Forms.Label label156;
        private System.Windows.Forms.Label label157;
        private System.Windows.Forms.Label label158;
        private System.Windows.Forms.Label label159;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label160;
        private System.Windows.Forms.Label label161;
        private System.Windows.Forms.Label label162;
        private System.Windows.Forms.Label label163;
        private System.Windows.Forms.Label label164;
        private System.Windows.Forms.Label label165;
        private System.Windows.Forms.Label label166;
        private System.Windows.Forms.Label label167;
        private System.Windows.Forms.Label label168;
        private System.Windows.Forms.Label label169;
        private System.Windows.Forms.Label label1693;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label170;
        private System.Windows.Forms.Label label171;
        private System.Windows.Forms.Label label172;
        private System.Windows.Forms.Label label173;
        private System.Windows.Forms.Label label174;
        private System.Windows.Forms.Label label175;
        private System.Windows.Forms.Label label176;
        private System.Windows.Forms.Label label177;
        private System.Windows.Forms.Label label178;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label180;
        private System.Windows.Forms.Label label181;
        private System.Windows.Forms.Label label182;
        private System.Windows.Forms.Label label183;
        private System.Windows.Forms.Label label184;
        private System.Windows.Forms.Label label185;
        private System.Windows.Forms.Label label186;
        private System.Windows.Forms.Label label187;
        private System.Windows.Forms.Label label188;
        private System.Windows.Forms.Label label189;
        private System.Windows.Forms.Label label190;
        private System.Windows.Forms.Label label191;
        private System.Windows.Forms.Label label193;
        private System.Windows.Forms.Label label194;
        private System.Windows.Forms.Label label195;
        private System.Windows.Forms.Label label196;
        private System.Windows.Forms.Label label197;
        private System.Windows.Forms.Label label198;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label2006;
        private System.Windows.Forms.Label label202;
        private System.Windows.Forms.Label label204;
        private System.Windows.Forms.Label label205;
        private System.Windows.Forms.Label label206;
        private System.Windows.Forms.Label label207;
        private System.Windows.Forms.Label label208;
        private System.Windows.Forms.Label label209;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label210;
        private System.Windows.Forms.Label label211;
        private System.Windows.Forms.Label label212;
        private System.Windows.Forms.Label label213;
        private System.Windows.Forms.Label label214;
        private System.Windows.Forms.Label label215;
        private System.Windows.Forms.Label label216;
        private System.Windows.Forms.Label label217;
        private System.Windows.Forms.Label label218;
        private System.Windows.Forms.Label label219;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label220;
        private System.Windows.Forms.Label label221;
        private System.Windows.Forms.Label label222;
        private System.Windows.Forms.Label label223;
        private System.Windows.Forms.Label label224;
        private System.Windows.Forms.Label label225;
        private System.Windows.Forms.Label label226;
        private System.Windows.Forms.Label label228;
        private System.Windows.Forms.Label label229;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label230;
        private System.Windows.Forms.Label label231;
        private System.Windows.Forms.Label label232;
        private System.Windows.Forms.Label label233;
        private System.Windows.Forms.Label label234;
        private System.Windows.Forms.Label label235;
        private System.Windows.Forms.Label label236;
        private System.Windows.Forms.Label label237;
        private System.Windows.Forms.Label label238;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label241;
        private System.Windows.Forms.Label label243;
        private System.Windows.Forms.Label label246;
        private System.Windows.Forms.Label label247;
        private System.Windows.Forms.Label label248;
        private System.Windows.Forms.Label label249;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label250;
        private System.Windows.Forms.Label label251;
        private System.Windows.Forms.Label label252;
        private System.Windows.Forms.Label label253;
        private System.Windows.Forms.Label label254;
        private System.Windows.Forms.Label label255;
        private System.Windows.Forms.Label label256;
        private System.Windows.Forms.Label label257;
        private System.Windows.Forms.Label label258;
        private System.Windows.Forms.Label label259;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label260;
        private System.Windows.Forms.Label label261;
        private System.Windows.Forms.Label label262;
        private System.Windows.Forms.Label label263;
        private System.Windows.Forms.Label label264;
        private System.Windows.Forms.Label label265;
        private System.Windows.Forms.Label label266;
        private System.Windows.Forms.Label label267;
        private System.Windows.Forms.Label label268;
        private System.Windows.Forms.Label label269;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label270;
        private System.Windows.Forms.Label label271;
        private System.Windows.Forms.Label label272;
        private System.Windows.Forms.Label label273;
        private System.Windows.Forms.Label label277;
        private System.Windows.Forms.Label label278;
        private System.Windows.Forms.Label label279;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label280;
        private System.Windows.Forms.Label label281;
        private System.Windows.Forms.Label label282;
        private System.Windows.Forms.Label label283;
        private System.Windows.Forms.Label label284;
        private System.Windows.Forms.Label label285;
        private System.Windows.Forms.Label label286;
        private System.Windows.Forms.Label label287;
        private System.Windows.Forms.Label label288;
        private System.Windows.Forms.Label label289;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label290;
        private System.Windows.Forms.Label label291;
        private System.Windows.Forms.Label label292;
        private System.Windows.Forms.Label label294;
        private System.Windows.Forms.Label label295;
        private System.Windows.Forms.Label label296;
        private System.Windows.Forms.Label label297;
        private System.Windows.Forms.Label label298;
        private System.Windows.Forms.Label label299;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label300;
        private System.Windows.Forms.Label label301;
        private System.Windows.Forms.Label label302;
        private System.Windows.Forms.Label label303;
        private System.Windows.Forms.Label label304;
        private System.Windows.Forms.Label label305;
        private System.Windows.Forms.Label label306;
        private System.Windows.Forms.Label label307;
        private System.Windows.Forms.Label label308;
        private System.Windows.Forms.Label label309;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label310;
        private System.Windows.Forms.Label label311;
        private System.Windows.Forms.Label label312;
        private System.Windows.Forms.Label label313;
        private System.Windows.Forms.Label label314;
        private System.Windows.Forms.Label label315;
        private System.Windows.Forms.Label label316;
        private System.Windows.Forms.Label label317;
        private System.Windows.Forms.Label label318;
        private System.Windows.Forms.Label label319;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label320;
        private System.Windows.Forms.Label label329;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label330;
        private System.Windows.Forms.Label label331;
        private System.Windows.Forms.Label label332;
        private System.Windows.Forms.Label label333;
        private System.Windows.Forms.Label label334;
        private System.Windows.Forms.Label label335;
        private System.Windows.Forms.Label label336;
        private System.Windows.Forms.Label label337;
        private System.Windows.Forms.Label label338;
        private System.Windows.Forms.Label label339;
        private System.Windows.Forms.Label label340;
        private System.Windows.Forms.Label label341;
        private System.Windows.Forms.Label label342;
        private System.Windows.Forms.Label label343;
        private System.Windows.Forms.Label label344;
        private System.Windows.Forms.Label label345;
        private System.Windows.Forms.Label label346;
        private System.Windows.Forms.Label label347;
        private System.Windows.Forms.Label label348;
        private System.Windows.Forms.Label label349;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label350;
        private System.Windows.Forms.Label label351;
        private System.Windows.Forms.Label label352;
        private System.Windows.Forms.Label label354;
        private System.Windows.Forms.Label label355;
        private System.Windows.Forms.Label label356;
        private System.Windows.Forms.Label label357;
        private System.Windows.Forms.Label label358;
        private System.Windows.Forms.Label label359;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label360;
        private System.Windows.Forms.Label label361;
        private System.Windows.Forms.Label label362;
        private System.Windows.Forms.Label label363;
        private System.Windows.Forms.Label label364;
        private System.Windows.Forms.Label label365;
        private System.Windows.Forms.Label label366;
        private System.Windows.Forms.Label label367;
        private System.Windows.Forms.Label label368;
        private System.Windows.Forms.Label label369;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label370;
        private System.Windows.Forms.Label label371;
        private System.Windows.Forms.Label label372;
        private System.Windows.Forms.Label label373;
        private System.Windows.Forms.Label label374;
        private System.Windows.Forms.Label label375;
        private System.Windows.Forms.Label label376;
        private System.Windows.Forms.Label label377;
        private System.Windows.Forms.Label label378;
        private System.Windows.Forms.Label label379;
        private System.Windows.Forms.Label label380;
        private System.Windows.Forms.Label label381;
        private System.Windows.Forms.Label label382;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label401;
        private System.Windows.Forms.Label label402;
        private System.Windows.Forms.Label label403;
        private System.Windows.Forms.Label label404;
        private System.Windows.Forms.Label label405;
        private System.Windows.Forms.Label label406;
        private System.Windows.Forms.Label label407;
        private System.Windows.Forms.Label label408;
        private System.Windows.Forms.Label label409;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label410;
        private System.Windows.Forms.Label label411;
        private System.Windows.Forms.Label label413;
        private System.Windows.Forms.Label label414;
        private System.Windows.Forms.Label label415;
        private System.Windows.Forms.Label label416;
        private System.Windows.Forms.Label label417;
        private System.Windows.Forms.Label label418;
        private System.Windows.Forms.Label label419;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label420;
        private System.Windows.Forms.Label label421;
        private System.Windows.Forms.Label label422;
        private System.Windows.Forms.Label label423;
        private System.Windows.Forms.Label label424;
        private System.Windows.Forms.Label label425;
        private System.Windows.Forms.Label label426;
        private System.Windows.Forms.Label label427;
        private System.Windows.Forms.Label label428;
        private System.Windows.Forms.Label label429;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label430;
        private System.Windows.Forms.Label label431;
        private System.Windows.Forms.Label label432;
        private System.Windows.Forms.Label label433;
        private System.Windows.Forms.Label label434;
        private System.Windows.Forms.Label label435;
        private System.Windows.Forms.Label label436;
        private System.Windows.Forms.Label label437;
        private System.Windows.Forms.Label label438;
        private System.Windows.Forms.Label label439;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label440;
        private System.Windows.Forms.Label label441;
        private System.Windows.Forms.Label label442;
        private System.Windows.Forms.Label label443;
        private System.Windows.Forms.Label label444;
        private System.Windows.Forms.Label label445;
        private System.Windows.Forms.Label label446;
        private System.Windows.Forms.Label label447;
        private System.Windows.Forms.Label label448;
        private System.Windows.Forms.Label label449;
        private System.Windows.Forms.Label label450;
        private System.Windows.Forms.Label label451;
        private System.Windows.Forms.Label label452;
        private System.Windows.Forms.Label label453;
        private System.Windows.Forms.Label label454;
        private System.Windows.Forms.Label label455;
        private System.Windows.Forms.Label label456;
        private System.Windows.Forms.Label label457;
        private System.Windows.Forms.Label label458;
        private System.Windows.Forms.Label label459;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label461;
        private System.Windows.Forms.Label label462;
        private System.Windows.Forms.Label label463;
        private System.Windows.Forms.Label label464;
        private System.Windows.Forms.Label label465;
        private System.Windows.Forms.Label label466;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label475;
        private System.Windows.Forms.Label label476;
        private System.Windows.Forms.Label label477;
        private System.Windows.Forms.Label label478;
        private System.Windows.Forms.Label label479;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label480;
        private System.Windows.Forms.Label label481;
        private System.Windows.Forms.Label label482;
        private System.Windows.Forms.Label label483;
        private System.Windows.Forms.Label label485;
        private System.Windows.Forms.Label label488;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label492;
        private System.Windows.Forms.Label label493;
        private System.Windows.Forms.Label label494;
        private System.Windows.Forms.Label label495;
        private System.Windows.Forms.Label label496;
        private System.Windows.Forms.Label label497;
        private System.Windows.Forms.Label label498;
        private System.Windows.Forms.Label label499;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label500;
        private System.Windows.Forms.Label label501;
        private System.Windows.Forms.Label label502;
        private System.Windows.Forms.Label label503;
        private System.Windows.Forms.Label label504;
        private System.Windows.Forms.Label label505;
        private System.Windows.Forms.Label label506;
        private System.Windows.Forms.Label label507;
        private System.Windows.Forms.Label label508;
        private System.Windows.Forms.Label label509;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label510;
        private System.Windows.Forms.Label label511;
        private System.Windows.Forms.Label label512;
        private System.Windows.Forms.Label label513;
        private System.Windows.Forms.Label label514;
        private System.Windows.Forms.Label label518;
        private System.Windows.Forms.Label label519;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label520;
        private System.Windows.Forms.Label label521;
        private System.Windows.Forms.Label label522;
        private System.Windows.Forms.Label label523;
        private System.Windows.Forms.Label label524;
        private System.Windows.Forms.Label label525;
        private System.Windows.Forms.Label label526;
        private System.Windows.Forms.Label label527;
        private System.Windows.Forms.Label label528;
        private System.Windows.Forms.Label label529;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label530;
        private System.Windows.Forms.Label label531;
        private System.Windows.Forms.Label label532;
        private System.Windows.Forms.Label label533;
        private System.Windows.Forms.Label label534;
        private System.Windows.Forms.Label label535;
        private System.Windows.Forms.Label label536;
        private System.Windows.Forms.Label label537;
        private System.Windows.Forms.Label label538;
        private System.Windows.Forms.Label label539;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label540;
        private System.Windows.Forms.Label label541;
        private System.Windows.Forms.Label label542;
        private System.Windows.Forms.Label label543;
        private System.Windows.Forms.Label label544;
        private System.Windows.Forms.Label label545;
        private System.Windows.Forms.Label label546;
        private System.Windows.Forms.Label label547;
        private System.Windows.Forms.Label label548;
        private System.Windows.Forms.Label label549;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label550;
        private System.Windows.Forms.Label label551;
        private System.Windows.Forms.Label label555;
        private System.Windows.Forms.Label label556;
        private System.Windows.Forms.Label label557;
        private System.Windows.Forms.Label label558;
        private System.Windows.Forms.Label label559;
        private System.Windows.Forms.Label label560;
        private System.Windows.Forms.Label label561;
        private System.Windows.Forms.Label label562;
        private System.Windows.Forms.Label label563;
        private System.Windows.Forms.Label label564;
        private System.Windows.Forms.Label label566;
        private System.Windows.Forms.Label label567;
        private System.Windows.Forms.Label label568;
        private System.Windows.Forms.Label label569;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label570;
        private System.Windows.Forms.Label label571;
        private System.Windows.Forms.Label label572;
        private System.Windows.Forms.Label label573;
        private System.Windows.Forms.Label label574;
        private System.Windows.Forms.Label label575;
        private System.Windows.Forms.Label label576;
        private System.Windows.Forms.Label label577;
        private System.Windows.Forms.Label label578;
        private System.Windows.Forms.Label label579;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.Label label580;
        private System.Windows.Forms.Label label581;
        private System.Windows.Forms.Label label583;
        private System.Windows.Forms.Label label584;
        private System.Windows.Forms.Label label585;
        private System.Windows.Forms.Label label586;
        private System.Windows.Forms.Label label587;
        private System.Windows.Forms.Label label588;
        private System.Windows.Forms.Label label589;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label590;
        private System.Windows.Forms.Label label591;
        private System.Windows.Forms.Label label592;
        private System.Windows.Forms.Label label593;
        private System.Windows.Forms.Label label594;
        private System.Windows.Forms.Label label595;
        private System.Windows.Forms.Label label596;
        private System.Windows.Forms.Label label597;
        private System.Windows.Forms.Label label598;
        private System.Windows.Forms.Label label599;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label600;
        private System.Windows.Forms.Label label601;
        private System.Windows.Forms.Label label602;
        private System.Windows.Forms.Label label603;
        private System.Windows.Forms.Label label604;
        private System.Windows.Forms.Label label605;
        private System.Windows.Forms.Label label606;
        private System.Windows.Forms.Label label608;
        private System.Windows.Forms.Label label609;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label610;
        private System.Windows.Forms.Label label611;
        private System.Windows.Forms.Label label612;
        private System.Windows.Forms.Label label613;
        private System.Windows.Forms.Label label614;
        private System.Windows.Forms.Label label615;
        private System.Windows.Forms.Label label616;
        private System.Windows.Forms.Label label617;
        private System.Windows.Forms.Label label618;
        private System.Windows.Forms.Label label619;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label620;
        private System.Windows.Forms.Label label621;
        private System.Windows.Forms.Label label622;
        private System.Windows.Forms.Label label623;
        private System.Windows.Forms.Label label624;
        private System.Windows.Forms.Label label625;
        private System.Windows.Forms.Label label626;
        private System.Windows.Forms.Label label627;
        private System.Windows.Forms.Label label628;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label637;
        private System.Windows.Forms.Label label638;
        private System.Windows.Forms.Label label639;
        private System.Windows.Forms.Label label640;
        private System.Windows.Forms.Label label641;
        private System.Windows.Forms.Label label642;
        private System.Windows.Forms.Label label643;
        private System.Windows.Forms.Label label644;
        private System.Windows.Forms.Label label645;
        private System.Windows.Forms.Label label646;
        private System.Windows.Forms.Label label647;
        private System.Windows.Forms.Label label648;
        private System.Windows.Forms.Label label649;
        private System.Windows.Forms.Label label650;
        private System.Windows.Forms.Label label651;
        private System.Windows.Forms.Label label652;
        private System.Windows.Forms.Label label653;
        private System.Windows.Forms.Label label654;
        private System.Windows.Forms.Label label655;
        private System.Windows.Forms.Label label656;
        private System.Windows.Forms.Label label657;
        private System.Windows.Forms.Label label658;
        private System.Windows.Forms.Label label659;
        private System.Windows.Forms.Label label660;
        private System.Windows.Forms.Label label661;
        private System.Windows.Forms.Label label662;
        private System.Windows.Forms.Label label663;
        private System.Windows.Forms.Label label664;
        private System.Windows.Forms.Label label665;
        private System.Windows.Forms.Label label666;
        private System.Windows.Forms.Label label667;
        private System.Windows.Forms.Label label668;
        private System.Windows.Forms.Label label671;
        private System.Windows.Forms.Label label672;
        private System.Windows.Forms.Label label673;
        private System.Windows.Forms.Label label674;
        private System.Windows.Forms.Label label675;
        private System.Windows.Forms.Label label676;
        private System.Windows.Forms.Label label677;
        private System.Windows.Forms.Label label678;
        private System.Windows.Forms.Label label679;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Label label681;
        private System.Windows.Forms.Label label682;
        private System.Windows.Forms.Label label683;
        private System.Windows.Forms.Label label684;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.Label label702;
        private System.Windows.Forms.Label label703;
        private System.Windows.Forms.Label label704;
        private System.Windows.Forms.Label label705;
        private System.Windows.Forms.Label label706;
        private System.Windows.Forms.Label label707;
        private System.Windows.Forms.Label label708;
        private System.Windows.Forms.Label label709;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.Label label711;
        private System.Windows.Forms.Label label712;
        private System.Windows.Forms.Label label714;
        private System.Windows.Forms.Label label_EnergyDateT;
        private System.Windows.Forms.Label label_EnergyTotalT;
        private System.Windows.Forms.Label label715;
        private System.Windows.Forms.Label label718;
        private System.Windows.Forms.Label label719;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.Label label720;
        private System.Windows.Forms.Label label721;
        private System.Windows.Forms.Label label722;
        private System.Windows.Forms.Label label723;
        private System.Windows.Forms.Label label726;
        private System.Windows.Forms.Label label727;
        private System.Windows.Forms.Label label728;
        private System.Windows.Forms.Label label729;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.Label label730;
        private System.Windows.Forms.Label label731;
        private System.Windows.Forms.Label label732;
        private System.Windows.Forms.Label label733;
        private System.Windows.Forms.Label label734;
        private System.Windows.Forms.Label label735;
        private System.Windows.Forms.Label label736;
        private System.Windows.Forms.Label label737;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label755;
        private System.Windows.Forms.Label label756;
        private System.Windows.Forms.Label label757;
        private System.Windows.Forms.Label label758;
        private System.Windows.Forms.Label label759;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.Label label760;
        private System.Windows.Forms.Label label761;
        private System.Windows.Forms.Label label762;
        private System.Windows.Forms.Label label763;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label label786;
        private System.Windows.Forms.Label label787;
        private System.Windows.Forms.Label label788;
        private System.Windows.Forms.Label label789;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label label790;
        private System.Windows.Forms.Label label791;
        private System.Windows.Forms.Label label792;
        private System.Windows.Forms.Label label793;
        private System.Windows.Forms.Label label794;
        private System.Windows.Forms.Label label795;
        private System.Windows.Forms.Label label796;
        private System.Windows.Forms.Label label797;
        private System.Windows.Forms.Label label798;
        private System.Windows.Forms.Label label799;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label800;
        private System.Windows.Forms.Label label801;
        private System.Windows.Forms.Label label802;
        private System.Windows.Forms.Label label803;
        private System.Windows.Forms.Label label804;
        private System.Windows.Forms.Label label805;
        private System.Windows.Forms.Label label806;
        private System.Windows.Forms.Label label807;
        private System.Windows.Forms.Label label808;
        private System.Windows.Forms.Label label809;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label label810;
        private System.Windows.Forms.Label label811;
        private System.Windows.Forms.Label label812;
        private System.Windows.Forms.Label label813;
        private System.Windows.Forms.Label label814;
        private System.Windows.Forms.Label label815;
        private System.Windows.Forms.Label label816;
        private System.Windows.Forms.Label label817;
        private System.Windows.Forms.Label label818;
        private System.Windows.Forms.Label label819;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label820;
        private System.Windows.Forms.Label label821;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label830;
        private System.Windows.Forms.Label label831;
        private System.Windows.Forms.Label label832;
        private System.Windows.Forms.Label label833;
        private System.Windows.Forms.Label label834;
        private System.Windows.Forms.Label label835;
        private System.Windows.Forms.Label label836;
        private System.Windows.Forms.Label label837;
        private System.Windows.Forms.Label label838;
        private System.Windows.Forms.Label label839;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Label label840;
        private System.Windows.Forms.Label label841;
        private System.Windows.Forms.Label label842;
        private System.Windows.Forms.Label label843;
        private System.Windows.Forms.Label label844;
        private System.Windows.Forms.Label label845;
        private System.Windows.Forms.Label label846;
        private System.Windows.Forms.Label label847;
        private System.Windows.Forms.Label label848;
        private System.Windows.Forms.Label label849;
        private System.Windows.Forms.Label label850;
        private System.Windows.Forms.Label label851;
        private System.Windows.Forms.Label label852;
        private System.Windows.Forms.Label label853;
        private System.Windows.Forms.Label label854;
        private System.Windows.Forms.Label label855;
        private System.Windows.Forms.Label label856;
        private System.Windows.Forms.Label label857;
        private System.Windows.Forms.Label label858;
        private System.Windows.Forms.Label label859;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.Label label860;
        private System.Windows.Forms.Label label861;
        private System.Windows.Forms.Label label862;
        private System.Windows.Forms.Label label863;
        private System.Windows.Forms.Label label864;
        private System.Windows.Forms.Label label867;
        private System.Windows.Forms.Label label868;
        private System.Windows.Forms.Label label869;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.Label label873;
        private System.Windows.Forms.Label label874;
        private System.Windows.Forms.Label label875;
        private System.Windows.Forms.Label label876;
        private System.Windows.Forms.Label label877;
        private System.Windows.Forms.Label label879;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.Label label883;
        private System.Windows.Forms.Label label886;
        private System.Windows.Forms.Label label887;
        private System.Windows.Forms.Label label888;
        private System.Windows.Forms.Label label889;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.Label label892;
        private System.Windows.Forms.Label label893;
        private System.Windows.Forms.Label label894;
        private System.Windows.Forms.Label label895;
        private System.Windows.Forms.Label label897;
        private System.Windows.Forms.Label label898;
        private System.Windows.Forms.Label label899;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label label900;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.Label label915;
        private System.Windows.Forms.Label label916;
        private System.Windows.Forms.Label label917;
        private System.Windows.Forms.Label label918;
        private System.Windows.Forms.Label label919;
        private System.Windows.Forms.Label label92;
        private System.Windows.Forms.Label label920;
        private System.Windows.Forms.Label label921;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.Label labelBMSan1;
        private System.Windows.Forms.Label labelBMSat1;
        private System.Windows.Forms.Label labelBMSdccur1;
        private System.Windows.Forms.Label labelBMSdcsoc1;
        private System.Windows.Forms.Label labelBMSdcsoh1;
        private System.Windows.Forms.Label labelBMSdcvol1;
        private System.Windows.Forms.Label labelBMSpackCur1;
        private System.Windows.Forms.Label labelBMSpackDsoc1;
        private System.Windows.Forms.Label labelBMSpackSoc1;
        private System.Windows.Forms.Label labelBMSpackSoh1;
        private System.Windows.Forms.Label labelBMSpackVol1;
        private System.Windows.Forms.Label labelSTSCurr;
        private System.Windows.Forms.Label labelTop;
        private System.Windows.Forms.Label label_ACChargeEnable;
        private System.Windows.Forms.Label label_AFCI;
        private System.Windows.Forms.Label label_AtsVersionT;
        private System.Windows.Forms.Label label_M3Debug;
        private System.Windows.Forms.Label label_ReActPower;
        private System.Windows.Forms.Label label_ReActPowerTitle;
        private System.Windows.Forms.Label label_STSVolt;
        private System.Windows.Forms.Label label_dspSoftDebugVersionTitle;
        private System.Windows.Forms.Label label_dspSoftdebugVersion;
        private System.Windows.Forms.Label labelright;
        private System.Windows.Forms.Label lb_ATSVersion;
        private System.Windows.Forms.Label lb_PF;
        private System.Windows.Forms.Label lb_SPHDebugResult;
        private System.Windows.Forms.ToolStripLabel lb_StatusInformatBlock;
        private System.Windows.Forms.Label lb_hz;
        private System.Windows.Forms.Label lb_load;
        private System.Windows.Forms.Label lb_output;
        private System.Windows.Forms.Label lb_rs;
        private System.Windows.Forms.Label lb_rt;
        private System.Windows.Forms.Label lb_rv;
        private System.Windows.Forms.Label lb_statusHead;
        public System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Label label_ModbusFunction;
        private System.Windows.Forms.Label label_ModbusAddress;
        private System.Windows.Forms.Label label_ModbusLength;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label lb_SpaAcR;
        private System.Windows.Forms.Label lb_SpaPload;
        private System.Windows.Forms.Label lb_SpaPgrid;
        private System.Windows.Forms.Label lb_SpaSoc;
        private System.Windows.Forms.Label lb_SpaOffgridR;
        private System.Windows.Forms.Label lb_SpaPv1;
        private System.Windows.Forms.Label lb_SpaPv2;
        private System.Windows.Forms.Label lb_SpaPvTotal;
        private System.Windows.Forms.Label lb_MaxPv1;
        private System.Windows.Forms.Label lb_MaxPv2;
        private System.Windows.Forms.Label lb_MaxPv3;
        private System.Windows.Forms.Label lb_MaxPv4;
        private System.Windows.Forms.Label lb_MaxPv5;
        private System.Windows.Forms.Label lb_MaxPv6;
        private System.Windows.Forms.Label lb_MaxPv7;
        private System.Windows.Forms.Label lb_MaxPv8;
        private System.Windows.Forms.Label lb_MaxPv9;
        private System.Windows.Forms.Label lb_MaxPv10;
        private System.Windows.Forms.Label lb_MaxPv11;
        private System.Windows.Forms.Label lb_MaxPv12;
        private System.Windows.Forms.Label lb_MaxPv13;
        private System.Windows.Forms.Label lb_MaxPv14;
        private System.Windows.Forms.Label lb_MaxPv15;
        private System.Windows.Forms.Label lb_MaxPv16;
        private System.Windows.Forms.Label lb_MaxStrVolt1;
        private System.Windows.Forms.Label lb_MaxStrCurr1;
        private System.Windows.Forms.Label lb_MaxStrVolt2;
        private System.Windows.Forms.Label lb_MaxStrCurr2;
        private System.Windows.Forms.Label lb_TlxPv1;
        private System.Windows.Forms.Label lb_TlxPv2;
        private System.Windows.Forms.Label lb_TlxPv3;
        private System.Windows.Forms.Label lb_TlxPv4;
        private System.Windows.Forms.Label lb_TlxAcR;
        private System.Windows.Forms.Label lb_TlxAcS;
        private System.Windows.Forms.Label lb_TlxAcT;
        private System.Windows.Forms.Label lb_TlxAcLine;
        private System.Windows.Forms.Label lb_TlxPF;
        private System.Windows.Forms.Label lb_TlxIso;
        private System.Windows.Forms.Label lb_TlxTracker;
        private System.Windows.Forms.Label lb_TlxPBus;
        private System.Windows.Forms.Label lb_TlxNBus;
        private System.Windows.Forms.Label lb_TlxBus;
        private System.Windows.Forms.Label lb_TlxAfci;
        private System.Windows.Forms.Label lb_TlxDspDebug;
        private System.Windows.Forms.Label lb_TlxM3Debug;
        private System.Windows.Forms.Label lb_TlxBdc;
        private System.Windows.Forms.Label lb_TlxGrid;
        private System.Windows.Forms.Label lb_MaxStr1;
        private System.Windows.Forms.Label lb_MaxStr2;
        private System.Windows.Forms.Label lb_MaxStr3;
        private System.Windows.Forms.Label lb_MaxStr4;
        private System.Windows.Forms.Label lb_MaxStr5;
        private System.Windows.Forms.Label lb_MaxStr6;
        private System.Windows.Forms.Label lb_MaxStr7;
        private System.Windows.Forms.Label lb_MaxStr8;
        private System.Windows.Forms.Label lb_MaxStr9;
        private System.Windows.Forms.Label lb_MaxStr10;
        private System.Windows.Forms.Label lb_MaxStr11;
        private System.Windows.Forms.Label lb_MaxStr12;
        private System.Windows.Forms.Label lb_MaxStr13;
        private System.Windows.Forms.Label lb_MaxStr14;
        private System.Windows.Forms.Label lb_MaxStr15;
        private System.Windows.Forms.Label lb_MaxStr16;
        private System.Windows.Forms.Label lb_MaxStr17;
        private System.Windows.Forms.Label lb_MaxStr18;
        private System.Windows.Forms.Label lb_MaxStr19;
        private System.Windows.Forms.Label lb_MaxStr20;
        private System.Windows.Forms.Label lb_MaxStr21;
        private System.Windows.Forms.Label lb_MaxStr22;
        private System.Windows.Forms.Label lb_MaxStr23;
        private System.Windows.Forms.Label lb_MaxStr24;
        private System.Windows.Forms.Label lb_MaxStr25;
        private System.Windows.Forms.Label lb_MaxStr26;
        private System.Windows.Forms.Label lb_MaxStr27;
        private System.Windows.Forms.Label lb_MaxStr28;
        private System.Windows.Forms.Label lb_MaxStr29;
        private System.Windows.Forms.Label lb_MaxStr30;
        private System.Windows.Forms.Label lb_MaxStr31;
        private System.Windows.Forms.Label lb_MaxStr32;
        private System.Windows.Forms.Label lb_MaxAcR;
        private System.Windows.Forms.Label lb_MaxAcS;
        private System.Windows.Forms.Label lb_MaxAcT;
        private System.Windows.Forms.Label lb_MaxPF;
        private System.Windows.Forms.Label lb_MaxPBus;
        private System.Windows.Forms.Label lb_MaxNBus;
        private System.Windows.Forms.Label lb_MaxBus;
        private System.Windows.Forms.Label lb_MaxIso;
        private System.Windows.Forms.Label lb_MaxTIpm;
        private System.Windows.Forms.Label lb_MaxTBoost;
        private System.Windows.Forms.Label lb_MaxTInv;
        private System.Windows.Forms.Label lb_MaxTResvd;
        private System.Windows.Forms.Label lb_MaxCtR;
        private System.Windows.Forms.Label lb_MaxCtS;
        private System.Windows.Forms.Label lb_MaxCtT;
        private System.Windows.Forms.Label lb_MaxCtI;
        private System.Windows.Forms.Label lb_MaxPidV;
        private System.Windows.Forms.Label lb_MaxCtQ;
        private System.Windows.Forms.Label lb_MaxCtHarI;
        private System.Windows.Forms.Label lb_MaxCompQ;
        private System.Windows.Forms.Label lb_MaxCompHarI;
        private System.Windows.Forms.Label lb_MaxSvg;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Panel panel22;
        private System.Windows.Forms.Panel panel23;
        private System.Windows.Forms.Panel panel25;
        private System.Windows.Forms.Panel panel26;
        private System.Windows.Forms.Panel panel27;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.Label labelHistorySN;
        private System.Windows.Forms.Label labelHistoryDate;
        private System.Windows.Forms.Label labelRunDataSN;
        private System.Windows.Forms.Label labelRunDataStart;
        private System.Windows.Forms.Label labelRunDataEnd;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel3Data;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.Panel panel31;
        private System.Windows.Forms.Panel panel32;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel89;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.GroupBox groupBox_SPHDebug;
        private System.Windows.Forms.GroupBox groupBox_SPHElectric;
        private System.Windows.Forms.Panel panel93;
        private System.Windows.Forms.Panel panel94;
        private System.Windows.Forms.TableLayoutPanel panelSwitchINV;
        private System.Windows.Forms.Panel panel_DiffCode;
        private System.Windows.Forms.Panel panel_ModualInfo;
        private System.Windows.Forms.TableLayoutPanel panel_SetAddr;
        private System.Windows.Forms.Panel panel_TimeSettingTop;
        private System.Windows.Forms.Panel panel_WITGenPort;
        private System.Windows.Forms.Panel panel_sph_pv3;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.Panel pl_ComboboxSlave;
        private System.Windows.Forms.Panel pl_Electric;
        private System.Windows.Forms.Panel pl_Paraconfig;
        private System.Windows.Forms.Panel pl_RecordFile;
        private System.Windows.Forms.Panel pl_SPHDebug;
        private System.Windows.Forms.Panel pl_SPH_Electric;
        private System.Windows.Forms.Panel pl_SetConfig;
        private System.Windows.Forms.Panel pl_autoTest;
        private System.Windows.Forms.Panel pl_historyDataRecord;
        private System.Windows.Forms.Panel pl_pv1;
        private System.Windows.Forms.Panel pl_pv2;
        private System.Windows.Forms.Panel pl_safetyPara;
        private System.Windows.Forms.Panel pl_sphdebugmodel;
        private System.Windows.Forms.Panel pl_timeSetting;
        private System.Windows.Forms.Panel panel_TimePeriods;
        private System.Windows.Forms.Label label_TimeStart;
        private System.Windows.Forms.Label label_TimeEnd;
        private System.Windows.Forms.Label label_TimeMode;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod1;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod2;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod3;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod4;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod5;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod6;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod7;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod8;
        private System.Windows.Forms.GroupBox groupBox_TimePeriod9;
        private System.Windows.Forms.Panel plflow;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButtonAFFT;
        private System.Windows.Forms.RadioButton radioButtonAStrength;
        private System.Windows.Forms.RadioButton radioButtonBStrength;
        private System.Windows.Forms.RichTextBox richTextBox2;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageBDCInfo;
        private System.Windows.Forms.TabPage tabPageFaultInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel14;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel24;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel28;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel29;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel32;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_AC_Outgrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_interval;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem_IsStartSaveData;
        private System.Windows.Forms.ToolStripMenuItem 导出文档ToolStripMenuItem;
        private System.Windows.Forms.TextBox textBox14;
        private System.Windows.Forms.TextBox textBox15;
        private System.Windows.Forms.TextBox textBox16;
        private System.Windows.Forms.TextBox textBox17;
        private System.Windows.Forms.TextBox textBox18;
        private System.Windows.Forms.TextBox textBox19;
        private System.Windows.Forms.TextBox textBox20;
        private System.Windows.Forms.TextBox textBox21;
        private System.Windows.Forms.TextBox textBox22;
        private System.Windows.Forms.TextBox textBox23;
        private System.Windows.Forms.TextBox textBox24;
        private System.Windows.Forms.TextBox textBox25;
        private System.Windows.Forms.TextBox textBox26;
        private System.Windows.Forms.TextBox textBox27;
        private System.Windows.Forms.TextBox textBox28;
        private System.Windows.Forms.TextBox textBox29;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox30;
        private System.Windows.Forms.TextBox textBox31;
        private System.Windows.Forms.TextBox textBox32;
        private System.Windows.Forms.TextBox textBox33;
        private System.Windows.Forms.TextBox textBox35_sn;
        private System.Windows.Forms.TextBox textBox36;
        private System.Windows.Forms.TextBox textBox37;
        private System.Windows.Forms.TextBox textBox38;
        private System.Windows.Forms.TextBox textBox39;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox40;
        private System.Windows.Forms.TextBox textBox41;
        private System.Windows.Forms.TextBox textBox42;
        private System.Windows.Forms.TextBox textBox43;
        private System.Windows.Forms.TextBox textBox44;
        private System.Windows.Forms.TextBox textBox53;
        private System.Windows.Forms.TextBox textBox60;
        private System.Windows.Forms.TextBox textBox61;
        private System.Windows.Forms.TextBox textBox62;
        private System.Windows.Forms.TextBox textBox63;
        private System.Windows.Forms.TextBox textBox64;
        private System.Windows.Forms.TextBox textBox65;
        private System.Windows.Forms.TextBox textBox66;
        private System.Windows.Forms.TextBox textBox67;
        private System.Windows.Forms.TextBox textBox68;
        private System.Windows.Forms.TextBox textBox_mode;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_UserManual;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_UserName;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_sysTime;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_checkVersion;
        private System.Windows.Forms.ToolStripLabel toolStrip_lb_NoticeVer;
        private System.Windows.Forms.ToolStripMenuItem tsm_SysSetting;
        private System.Windows.Forms.TextBox txtDataReceived;
        private System.Windows.Forms.TextBox txtOutputVoltageL2_N;
        private ShineBus.UI.UC_BinFileCombine uC_BinFileCombine1;
        private ShineBus.UI.UC_MultiCombobox uC_MultiCbbModbusSend;
        private ShineBus.UI.UC_MultiCombobox uC_MultiCbbProductSetting;
        private ShineBus.UI.UC_MultiCombobox uC_MultiCbbTimeSetting;
        private ShineBus.UI.UC_MultiCombobox uC_MultiCbb_SPHdebug;
        private ShineBus.UI.UC_SystemInformationSet uC_SystemInformationSet1;
        private ShineBus.UI.UC_DryContactFunction uc_DryContactFunction;
        private System.Windows.Forms.ToolStripMenuItem tLXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tL3XToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sPH36KToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sPH410KToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sPAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mAXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mAX1500VToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wITToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jPUSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wIT30ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 当前软件版本号ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 语言ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCN;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEN;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTW;
        private System.Windows.Forms.Button Btn_openRecordFileLog;
        private System.Windows.Forms.Button btn_sphDebugSet;
        private System.Windows.Forms.Button button23;
        private System.Windows.Forms.Button button24;
        private System.Windows.Forms.Button button25;
        private System.Windows.Forms.Button button26;
        private System.Windows.Forms.Button button27;
        private System.Windows.Forms.Button button28;
        private System.Windows.Forms.Button button29;
        private System.Windows.Forms.Button button30;
        private System.Windows.Forms.Button button31;
        private System.Windows.Forms.Button button32;
        private System.Windows.Forms.Button button63;
    }
}
