// Stand-in for the membership (MMS) server the device SDK asks after a box connects: it answers an unpaid record
// (no feature bits). Only a test's own call to AnswerForTest makes it answer another record, until the world resets.
using System;
using UnityEngine;

namespace DalviRel.Security
{
    public static class MmsServer
    {
        static string _testRecord;

        static MmsServer()
        {
            EngineHost.WorldReset += () => _testRecord = null;
        }

        /// <summary>For tests only: the record the server answers from the next MMS check on.</summary>
        public static void AnswerForTest(MMSData record)
        {
            _testRecord = record.Pack();
        }

        internal static MMSData Answer()
        {
            MMSData record = new MMSData();
            if (_testRecord != null)
            {
                record.UnpackFromString(_testRecord);
                return record;
            }
            record.MembershipName = "Unpaid";
            record.MembershipPackDate = DateTime.Today;
            return record;
        }
    }
}
