[SystemSetting]
Language = CN
DeviceName = TL-X
InsertSQLCount = 20
currentSafetyParameterNameModel = None
PCSSelectedDevice = 
