namespace App.Holders {
    internal sealed class EncodedStrings {
        
        internal static readonly byte[] EncodedData;
        
        static EncodedStrings() {
            if ((EncodedData == null)) {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.Stream stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames()[0]);
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                EncodedData = buffer;
            }
        }
        
        public EncodedStrings() {
        }
        
        #region iii
internal static string DecodeString(int index) {
            int num = 0;
            if (((EncodedData[index] & 128) == 0)) {
                num = EncodedData[index];
                index = (index + 1);
            }
            else {
                if (((EncodedData[index] & 64) == 0)) {
                    num = ((EncodedData[index] & -129) 
                                <<8);
                    num = (num | EncodedData[(index + 1)]);
                    index = (index + 2);
                }
                else {
                    num = ((EncodedData[index] & -193) 
                                << 24);
                    num = (num | (EncodedData[(index + 1)] 
                                << 16));
                    num = (num | (EncodedData[(index + 2)] 
                                <<8));
                    num = (num | EncodedData[(index + 3)]);
                    index = (index + 4);
                }
            }
            if ((0 < num)) {
                string txt = System.Text.Encoding.UTF8.GetString(EncodedData, index, num);
                return string.Intern(txt);
            }
            return string.Empty;
        }
        #endregion
    }
}
