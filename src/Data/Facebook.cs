/*
 * Serializable Facebook data: a descript and bonus box, and a response pairing a status with User
 * content.
 */
using System;

namespace Data {
    [Serializable]
    public class FacebookBox {
        public string descript;
        public long bonus;
    }

    [Serializable]
    public class FacebookRes {
        public bool status;
        public User content;
        
    }
}
