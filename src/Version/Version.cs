/*
 * Defines protobuf-net contracts for a version manifest and a version check. VersionInfo keeps
 * per-file data in separate lists (origin name, version, guid string, md5, uncompressed size,
 * extra bytes and full name), tagged 1 to 7 for serialization. guidList and fileLocate carry no
 * ProtoMember, so protobuf-net leaves them out, and guidList starts null until ConvertGuidStr
 * fills it from the guid strings. CheckVersion carries a single version number and md5.
 */
using System.Collections.Generic;
using ProtoBuf;
using System;

namespace Version {
    //Guid转String格式(该注释格式:1.如果是"{}{}{}"格式,每组大括号的"{}"都拿掉.例:将"{1111}{2222}{3333}"->"11112222333")
    [ProtoContract]
    public class VersionInfo
    {
        //用于记录Guid
        public List<Guid> guidList;
        /// <summary>
        /// 元数据
        /// </summary>
        [ProtoMember(1)]
        public List<string> origin = new List<string>();
        /// <summary>
        /// 元数据版本
        /// </summary>
        [ProtoMember(2)]
        public List<int> fileVersion = new List<int>();
        /// <summary>
        /// guid索引  guid实际存放文件
        /// 例子：Origin: L1_Wheel_Base  fileVersion: 1 -> L1_Wheel_Base_guid_index(文件已压缩)
        /// </summary>
        [ProtoMember(3)]
        public List<string> guid = new List<string>();
        /// <summary>
        /// md5列表
        /// </summary>
        [ProtoMember(4)]
        public List<string> md5 = new List<string>();
        /// <summary>
        /// 文件压缩前大小列表(单位:bytes)
        /// </summary>
        [ProtoMember(5)]
        public List<long> size = new List<long>();
        /// <summary>
        /// 混淆信息
        /// (必要时使用)inputTag 和 outputTag 用来用来准确对比查询元数据版本号
        /// </summary>        
        [ProtoMember(6)]
        public List<byte[]> impurity = new List<byte[]>();

        /// <summary>
        /// 文件全名
        /// 例子：Scripts/test1.lua
        /// </summary>        
        [ProtoMember(7)]        
        public List<string> fullName = new List<string>();   
     
        /// <summary>
        /// 文件位置 AB包还是散文件
        /// 0:默认为散文件
        /// 1:AssetBundle包
        /// </summary>
        public List<byte> fileLocate = new List<byte>();        
        
        /// <summary>
        /// guid格式转换
        /// </summary>
        /// <returns>false:guid为空或者guid有误</returns>
        public bool ConvertGuidStr()
        {
            // Any parse failure inside the loop jumps to the catch, so the result is
            // all-or-nothing.
            try
            {                
                if (guidList == null)
                {
                    guidList = new List<Guid>();
                }
                // Cleared first so that repeated calls rebuild the list rather than append to it.
                guidList.Clear();
                for (int i = 0, len = guid.Count; i < len; ++i)
                {
                    // Guid's string constructor accepts forms with or without hyphens and braces,
                    // and throws on null or malformed text.
                    var guidValue = new Guid(guid[i]);
                    guidList.Add(guidValue);
                }
                // An empty guid list also reaches this line and returns true with an empty
                // guidList.
                return true;
            }
            catch
            {
                // Clears any entries parsed before the failure, so a false result never leaves a
                // partial list.
                if (guidList != null)
                {
                    guidList.Clear();
                }
                return false;
            }
        }
    }


    [ProtoContract]
    public class CheckVersion
    {
        //元表版本号
        [ProtoMember(1)]
        public int version;
        //元表MD5
        [ProtoMember(2)]
        public string md5;
    }
}
