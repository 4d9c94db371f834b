/*
 * Shapes of a push message: registration IDs to send to, a displayed notification with body, title
 * and sound, and a separate data part; property names are lowercase as written.
 */
namespace VelvoMex.Models
{
    public class ClassFirebase
    {
        public string[] registration_ids { get; set; }
        public objNotifis notification { get; set; }
        public objdata data { get; set; }
    }

    public class objNotifis
    {
        public string body { get; set; }
        public string title { get; set; }
        public string sound { get; set; }
    }

    public class objdata
    {
        public string text { get; set; }
        public string key { get; set; }
        public string ID { get; set; }
        public string fullName { get; set; }
    }
}
