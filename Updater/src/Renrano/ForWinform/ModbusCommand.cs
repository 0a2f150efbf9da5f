/*
 * Numbers the Flash update steps. SendCommandAsync parses step titles into these names, so each
 * title must match a name exactly.
 */
namespace Renrano.ForWinform
{
    /// <summary>
    /// modbusRtu指令
    /// </summary>
    public enum ModbusCommand 
    {
        保存波特率=1,
        设置波特率 = 2,
        进入烧录模式 = 3,
        发送文件长度=4,
        发送文件CRC校验值 =5,
        擦除Flash = 6,
        发送升级文件数据=7,
        发送文件结束 = 8,
        查询进度 = 9,
        恢复波特率 = 10,
        升级长度=11


    }
}
