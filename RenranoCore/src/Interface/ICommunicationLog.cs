/*
 * Declares a communication log that Init binds to a path and table name, takes SQL text singly, in
 * lists or with a byte field, and can clear entries older than a month count.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Core.Interface
{
    public interface ICommunicationLog
    {
        List<string> lst { get; set; }
        Action<string> ActionShowLog { get; set; }

        void Init(string path, string tablename);

        void AddSQL(string strsql);
        void AddSQL(List<string> Lststrsql);

        void AddSQL(string strsql, string field, byte[] bytedata);

        void AddMsg(string DType, string Msg);

        bool DeleteExpire(int DeMonths, bool flag);

        List<string> GetlistTableName();
    }
}
