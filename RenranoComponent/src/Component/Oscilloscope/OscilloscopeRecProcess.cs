/*
 * Decodes incoming oscilloscope frames into channel readings and hands them, in batches, to the
 * OscilloscopeAction.ActionRecCom callback. ComDataProcess fills the channel list of the single
 * shared model returned by GetModel, then stores a separate snapshot of it in a static buffer.
 * When Ontime is true, each snapshot is flushed at once; otherwise snapshots are flushed in groups
 * of 500. The channel list of the shared model must already be set up by other code before any
 * frame arrives.
 */
using Renrano.DuiHelpers;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrano.Component.Oscilloscope
{
    public class OscilloscopeRecProcess
    {
        /// <summary>
        /// Lazily created shared model whose ListChanel holds the channel settings (type, enabled
        /// flag) and is overwritten with the latest data on every frame.
        /// </summary>
        static OscilloscopeModel OscilloscopeModel = null;

        public static OscilloscopeModel GetModel()
        {
            if (OscilloscopeModel == null)
            {
                OscilloscopeModel = new OscilloscopeModel();
            }
            return OscilloscopeModel;
        
        }
         /// <summary>
         /// Buffer of snapshots waiting to be handed to ActionRecCom, shared across all calls.
         /// </summary>
         static List<OscilloscopeModel> oscilloscopeModels= new List<OscilloscopeModel>();
        /// <summary>
        /// 根据接收到的数据生成OscilloscopeModel 
        /// </summary>
        /// <param name="commandPack"></param>
        /// <param name="time"></param>
        /// <param name="Ontime"></param>
        public static void ComDataProcess(byte[] commandPack,double time=0,bool Ontime=false)
        {
            try
            {
                // Only frames whose first byte is 0xFF are handled; the second byte is read as the
                // frame counter.
                if (commandPack[0] == 0xff)
                {
                    byte command = commandPack[1];
                    OscilloscopeModel Model =GetModel();
                    List<int> values = new List<int>();
                    // Frames shorter than four bytes are dropped here, before any change to the
                    // model.
                    if (commandPack.Length < 4) return;
                    if (Model != null)
                    {
                        try
                        {
                           
                            string frameHex = DuiHelperConvert.ByteToHexStr(commandPack, 0);
                            int num = commandPack[1];
                            Model.CountNum = num;
                            int length = 8; 
                            // Frames of eight bytes or fewer carry no sample block and are
                            // ignored, apart from the counter already stored.
                            if (commandPack.Length > length)
                            {
                                byte[] data = new byte[length];
                                // Bytes 2 to 9 form the sample block: four 16-bit values, one per
                                // channel, read in two-byte steps with the AisEndian flag set.
                                Array.Copy(commandPack, 2, data, 0, 8);
                                int num2 = 0;
                                for (int i = 0; i < length / 2; i++)
                                {
                                    byte[] data2 = new byte[2];
                                    Array.Copy(data, num2, data2, 0, 2);
                                    int item = DuiHelperConvert.ByteToInt16(data2, 0, AisEndian: true);
                                    values.Add(item);
                                    num2 += 2;
                                }
                                Model.Message = frameHex;
                                // Exactly four values are always read at this point, so this check
                                // always passes. ListChanel[i] needs at least four entries,
                                // otherwise the indexing throws and the inner catch shows the
                                // message.
                                if (values.Count > 1)
                                {
                                    for (int i = 0; i < values.Count; i++)
                                    {
                                        int currentdata = values[i];
                                        SampleModel chnaleList = Model.ListChanel[i];
                                        if (chnaleList.IsChecked)
                                        {
                                            // The same raw word is shown differently by channel
                                            // type; for example 0xFFFF becomes "-1" for
                                            // SignedAnalog and "65535" for UnsignedAnalog. Any
                                            // other type string keeps the previous Data.
                                            if (chnaleList.Signed == "SignedAnalog")
                                            {
                                                chnaleList.Data = ((short)currentdata).ToString();
                                            }
                                            else if (chnaleList.Signed == "UnsignedAnalog")
                                            {
                                                chnaleList.Data = ((ushort)currentdata).ToString();
                                            }

                                        }
                                        else
                                        {
                                            // A disabled channel always reports "0", whatever was
                                            // received.
                                            chnaleList.Data = "0";
                                        }
                        
                                    }
                                    Model.ComString = frameHex;
                                    // A new model and new SampleModel objects are built because
                                    // the shared model is overwritten on the next frame; without
                                    // this copy, every buffered entry would show the latest data.
                                    // CTime is copied as it currently stands and is not set here.
                                    OscilloscopeModel model2 = new OscilloscopeModel
                                    {
                                        ComString = Model.ComString,
                                        CTime = Model.CTime,
                                        Message = Model.Message,
                                        
                                        CountNum=Model.CountNum
                                    };
                                    for (int i = 0; i < Model.ListChanel.Count; i++)
                                    {
                                        model2.ListChanel.Add(new SampleModel
                                        {
                                            NameNum = Model.ListChanel[i].NameNum,
                                            Address = Model.ListChanel[i].Address,
                                            Signed = Model.ListChanel[i].Signed,
                                            IsChecked = Model.ListChanel[i].IsChecked,
                                            Data = Model.ListChanel[i].Data,
                                        });
                                    }
                                  
                                    oscilloscopeModels.Add(model2);

                                    // look is the flush threshold: 1 sends each frame at once in
                                    // Ontime mode, and 500 groups frames so the handler runs less
                                    // often.
                                    int look = 1;
                                    if (!Ontime)
                                    {
                                        look = 500;
                                    }
                                    
                                    if (oscilloscopeModels.Count >= look)
                                    {
                                        // The handler receives its own list, so clearing the
                                        // shared buffer for the next batch does not empty what was
                                        // passed on; time is forwarded unchanged.
                                        List<OscilloscopeModel> oscilloscopeModels1 = new List<OscilloscopeModel>();
                                        for (int i = 0; i < oscilloscopeModels.Count; i++)
                                        {
                                            oscilloscopeModels1.Add(oscilloscopeModels[i]);
                                        }
                                        oscilloscopeModels.Clear();
                                        //接收数据后处理
                                        OscilloscopeAction.ActionRecCom?.Invoke(oscilloscopeModels1, time);
                                    }
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Errors while decoding, such as a channel list that is too short, are
                            // shown as a message instead of being thrown to the receiver.
                            DuiHelperMessage.DisplayMessage(ex.Message);
                        }


                    }
                
                }
                
            }
            catch(Exception ex)
            {
                // Outer guard for faults outside the model block, such as an empty array failing
                // on commandPack[0].
                DuiHelperMessage.DisplayException(ex);
            }
        }
}
}
