/*
 * Serializable notice with an integer Type and two strings that default to empty.
 */
using System; using System.Collections.Generic;
[Serializable] public class NewVersionNotice { 		public NewVersionNotice(){} 		public int Type;		public string Content=string.Empty;		public string Show=string.Empty;}
