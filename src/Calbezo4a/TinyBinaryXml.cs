/*
 * Converts between an XmlDocument tree and a compact token stream: LoadBinaryXml reads bytes into
 * elements and text, and WriteBinaryXml encodes the tree back into bytes. Both directions depend
 * on the token tables filled by BuildTokens. These hold four fixed control codes plus a
 * version-specific list of element names numbered from 0x45, so the reader and writer must be
 * built with the same CalbezoVer. While reading, a stack holds the open elements: a name token
 * appends a child under the top element and pushes it, a text token fills the top element, and END
 * pops it. Call ClearNodes before loading again into the same instance, because LoadBinaryXml
 * resets neither the tree nor the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;


namespace Calbezo4a {
	/// <summary>
	/// XmlのProcessingInstructionに
	/// 指定されているバイナリフォーマットを処理するXmlドキュメントです
	/// </summary>
	public class TinyBinaryXml : XmlDocument {
        /// <summary>
        /// バージョン情報
        /// </summary>
        private string Version;

		/// <summary>
		/// Tokenの列挙体
		/// </summary>
		private enum GlobalToken : byte {
			/// <summary>
			/// Control codes 0x00 to 0x03 stay below 0x45, so they never collide with an
			/// element-name code.
			/// </summary>
			SWITCH_PAGE = 0x00,
			END = 0x01,
			ENTITY = 0x02,
			STR_I = 0x03,
		}

        /// <summary>
        /// Selects which name table BuildTokens loads.
        /// </summary>
        public enum CalbezoVer {
            VER_23,
            VER_30
        }

        /// <summary>
        /// Position i is written as byte 0x45 + i, so the order is part of the format: "game" is
        /// 0x45 and "text" is 0x76, and the 67 names end at 0x87.
        /// </summary>
        public readonly string[] LOCAL_TOKENS_30 = new string[] {
            "game",
            "game_id",
            "game_name",
            "app_name",
            "today_play_max",
            "game_type",
            "view_name",
            "textImage",
            "resources",
            "image",
            "sound",
            "scenarios",
            "scenario",
            "scenario_no",
            "next_no",
            "select_a",
            "select_b",
            "select_c",
            "select_d",
            "select_e",
            "select_f",
            "select_g",
            "select_h",
            "select_a_point",
            "select_b_point",
            "select_c_point",
            "select_d_point",
            "select_e_point",
            "select_f_point",
            "select_g_point",
            "select_h_point",
            "select_a_id",
            "select_b_id",
            "select_c_id",
            "select_d_id",
            "select_e_id",
            "select_f_id",
            "select_g_id",
            "select_h_id",
            "select_a_next_no",
            "select_b_next_no",
            "select_c_next_no",
            "select_d_next_no",
            "select_e_next_no",
            "select_f_next_no",
            "select_g_next_no",
            "select_h_next_no",
            "select_begin_id",
            "texts",
            "text",
            "text_no",
            "text_end",
            "text_mode",
            "text_backImg",
            "text_accessory_1",
            "text_charImgL",
            "text_charImgR",
            "text_accessory_2",
            "text_voice",
            "text_blind",
            "text_size",
            "text_char_vive",
            "text_str_vive",
            "text_device_vive",
            "text_scroll",
            "text_flash",
            "text_text",
        };

        /// <summary>
        /// This table lacks select_g and select_h and lists text_charImgR before text_charImgL, so
        /// codes shift: "text" is 0x6E here, while 0x6E means select_c_next_no under VER_30.
        /// </summary>
        public readonly string[] LOCAL_TOKENS_23 = new string[] {
            "game",
            "game_id",
            "game_name",
            "app_name",
            "today_play_max",
            "game_type",
            "view_name",
            "textImage",
            "resources",
            "image",
            "sound",
            "scenarios",
            "scenario",
            "scenario_no",
            "next_no",
            "select_a",
            "select_b",
            "select_c",
            "select_d",
            "select_e",
            "select_f",
            "select_a_point",
            "select_b_point",
            "select_c_point",
            "select_d_point",
            "select_e_point",
            "select_f_point",
            "select_a_id",
            "select_b_id",
            "select_c_id",
            "select_d_id",
            "select_e_id",
            "select_f_id",
            "select_a_next_no",
            "select_b_next_no",
            "select_c_next_no",
            "select_d_next_no",
            "select_e_next_no",
            "select_f_next_no",
            "select_begin_id",
            "texts",
            "text",
            "text_no",
            "text_end",
            "text_mode",
            "text_backImg",
            "text_charImgR",
            "text_charImgL",
            "text_charImgRB",
            "text_charImgLB",
            "text_voice",
            "text_blind",
            "text_size",
            "text_char_vive",
            "text_str_vive",
            "text_device_vive",
            "text_scroll",
            "text_flash",
            "text_text",
        };


		/// <summary>
		/// Globalな標識。最初から定義されている
		/// </summary>
		private Dictionary<byte, string> _GlobalTokens = new Dictionary<byte, string>();

		/// <summary>
		/// Localな標識。既定では定義されていない新標識
		/// </summary>
		private Dictionary <byte, string>  _LocalTokens = new Dictionary <byte, string>();

		/// <summary>
		/// 現在の親ノード
		/// </summary>
		private Stack<XmlElement> _NodeStack = new Stack<XmlElement>();

		/// <summary>
		/// 文字コード。State05では、UTF-8
		/// </summary>
		private Encoding Charset = Encoding.UTF8;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TinyBinaryXml (CalbezoVer v) {
            // Fills the tables here so the instance can read or write right after construction.
            BuildTokens(v);
        }

        public void ClearNodes() {
            // The stack is cleared as well, otherwise the next load would attach new elements
            // under ones no longer in the document.
            this.RemoveAll();
            _NodeStack.Clear();
        }
       
        public void BuildTokens(CalbezoVer v) {
            // Clearing first lets BuildTokens be called again to switch versions, since
            // Dictionary.Add throws on a key that is already present.
            _GlobalTokens.Clear();
            _LocalTokens.Clear();
            // Builds the control table by reflection, e.g. 0x01 maps to "END"; loading only checks
            // whether a byte is a key.
            string[] names = Enum.GetNames(typeof(GlobalToken));
            for(int i = 0 ; i < names.Length ; i++) {
                _GlobalTokens.Add((byte)Enum.Parse(typeof(GlobalToken), names[i]), names[i]);
            }
            
            if (v == CalbezoVer.VER_30) {
                for(int i = 0 ; i < LOCAL_TOKENS_30.Length ; i++) {
                    _LocalTokens.Add((byte)(0x45 + i), LOCAL_TOKENS_30[i]);
                }
            }else if (v == CalbezoVer.VER_23) {
                for(int i = 0 ; i < LOCAL_TOKENS_23.Length ; i++) {
                    _LocalTokens.Add((byte)(0x45 + i), LOCAL_TOKENS_23[i]);
                }
            }
        }

        public bool LoadBinaryXml(Encoding charset, byte[] data) {
			// Fewer than four bytes cannot hold the attribute count at data[3], so the method
			// returns false and nothing changes.
			if (data == null || data.Length < 4) {
				return false;
			}

			Charset = charset;
			// A first byte of 0x03 gives "1.3".
			Version = string.Format("1.{0}", data[0]);			
			
			// Attributeは今のところなにもしない
			int attributesCount = data[3];
			for (int i = 0 ; i < attributesCount ; i++) {
			}
			
			// Tokens start at 5 + count: with the header WriteBinaryXml emits, data[3] is 0x00, so
			// reading starts at index 5, right after the five header bytes.
			for (int index = 5 + attributesCount ; index < data.Length ; index++) {
				byte t = data[index];
				// Control codes are tested before names, and a byte in neither table (for example
				// 0x04 to 0x44) is skipped.
				if (_GlobalTokens.ContainsKey(t)) {
					GlobalToken tk = (GlobalToken)t;
					
					switch (tk) {
						case GlobalToken.SWITCH_PAGE: {
							break;
						}
						
						case GlobalToken.STR_I: {
							// Steps past the STR_I byte to the first text byte.
							index ++;
							// Listにつめてオブジェクト化しよう
							List<byte> buffer = new List<byte>();
							// Collects the bytes up to the 0x00 terminator; the bounds check comes
							// before each read, so a string that has no terminator stops at the end
							// of the data.
							while (index < data.Length && data[index] != 0x00) {
								buffer.Add(data[index++]);
							}
							// Listからbyteに格納するよ
							if (_NodeStack.Count > 0 && _NodeStack.Peek() != null) {
								_NodeStack.Peek().InnerText = Charset.GetString(buffer.ToArray());
							}
							// The index now sits on the 0x00 terminator, and the outer loop's
							// index++ steps past it.
							break;
						}
						
						case GlobalToken.END: {
							// An END with nothing open is ignored.
							if (_NodeStack.Count > 0) {
								_NodeStack.Pop();
							}
							break;
						}
					}
				}else if (_LocalTokens.ContainsKey(t)) {
					string tag = _LocalTokens[t];
					XmlElement e = this.CreateElement(tag);
					// The first element becomes the document root; XmlDocument allows only one
					// document element, so another top-level element after a balanced END is
					// rejected.
					if (_NodeStack.Count == 0) {
						// なにも積んでないなら、処理は簡単で楽ができちゃう
						this.AppendChild(e);
						_NodeStack.Push(e);
					}else {
						// なにか積まれているなら、そこにつないでからスタックにつまなきゃいかん
						_NodeStack.Peek().AppendChild(e);
						_NodeStack.Push(e);
					}
				}
			}
			// Returns true once every byte is consumed, even if some tokens were unknown or some
			// elements were left open.
			return true;
		}

        /// <summary>
        /// Does nothing while an element is open; otherwise it adds a &lt;game&gt; root and pushes
        /// it so later code can reach it through the stack.
        /// </summary>
        public void CreateRootNode() {
            if (_NodeStack.Count != 0) {
                return;
            }
            XmlElement e = this.CreateElement("game");
            this.AppendChild(e);
            _NodeStack.Push(e);
        }

        public List<byte> WriteBinaryXml(Encoding charset) {
			Charset = charset;
			
			List<byte> bytes = new List<byte>();
            
            // ヘッダー
            byte[] header = new byte[] { 0x03, 0x01, 0x11, 0x00, 0xFF};
            bytes.AddRange(header);
            
            
            // Xmlのルートが<game>だということに期待する
            WriteBytes(this.FirstChild, bytes);
	
            return bytes;
        }

        private bool WriteBytes(XmlNode node, List<byte> bytes) {
            // てきすと
            if (node is XmlText) {
                // A text node becomes STR_I, its encoded bytes and a 0x00 terminator; empty text
                // gives just STR_I followed by 0x00.
                bytes.Add((byte)GlobalToken.STR_I);
                byte[] t = Charset.GetBytes(node.InnerText);
                if (t.Length > 0) {
                    bytes.AddRange(t);
                }
                bytes.Add(0x00);
                return true;
            }
            
            // えれめんと
                byte t1 = Name2Byte(node.Name);
                // A name missing from the local table gets 0x00, and the node is left out together
                // with its whole subtree; the caller ignores the false result.
                if (t1 == 0x00) {
                    return false;
                }
                // An element with no child nodes writes no bytes at all.
                if (node.ChildNodes.Count > 0) {
                    // 子供いりますわよ
                    bytes.Add(t1);
                    foreach (XmlNode cd in node.ChildNodes) {
                        WriteBytes(cd, bytes);
                    }
                    // END closes the element so the reader pops it off its stack.
                    bytes.Add((byte)GlobalToken.END);
                }
            return true;
        }

        /// <summary>
        /// Searches the local table linearly; 0x00 can serve as the not-found value because no name
        /// code is below 0x45.
        /// </summary>
        private byte Name2Byte(string name) {
            foreach (KeyValuePair<byte, string> pair in _LocalTokens) {
                if (pair.Value == name) {
                    return pair.Key;
                }
            }
            return 0x00; // ここに入るってことはハンドルしていないトークンがあるということ
        }
	}
}
