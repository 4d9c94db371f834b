/*
 * Shapes one record with its history list. Time points are long numbers rather than dates, so any
 * conversion happens where they are read.
 */
using System.Collections.Generic;

namespace VelvoMex.Models
{
    public class HoSo_Model
    {
        public string recordNo { get; set; }
        public string orgCode { get; set; }
        public string orgName { get; set; }
        public string orgAddress { get; set; }
        public string industryCode { get; set; }
        public string industry { get; set; }
        public string procedureCode { get; set; }
        public string procedure { get; set; }
        public string status { get; set; }
        public string fullname { get; set; }
        public long received { get; set; }
        public long appointment { get; set; }
        public string address { get; set; }
        public string org { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string identity { get; set; }
        /// <summary>
        /// history may be null or empty, and each entry carries its own timing numbers and sender
        /// name.
        /// </summary>
        public List<History> history { get; set; }
    }

    public class History
    {
        public string unitCode { get; set; }
        public string department { get; set; }
        public string brief { get; set; }
        public string status { get; set; }
        public long startTime { get; set; }
        public long apptmTime { get; set; }
        public long proccTime { get; set; }
        public string senderName { get; set; }
        public Attributes attributes { get; set; }
    }

    /// <summary>
    /// Declares no members, so it holds no values of its own.
    /// </summary>
    public class Attributes
    {
    }
}
