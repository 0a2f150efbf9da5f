/*
 * Shared base that gives every derived record an integer Id and an InTime timestamp.
 */
using System;

namespace Renrano.Core.DataModel
{
    public class BaseEntity
    {
        public int Id { get; set; }

        public DateTime InTime { get; set; }
    }
}
