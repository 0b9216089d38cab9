/*
 * Declares two enumerations and no logic. CodePage gives names to numeric character-set
 * identifiers that follow the standard Windows code page numbering, grouped by family rather than
 * sorted by number. StateKind names seven consecutive values from 0 to 6 and gives them only
 * ordinal names. Nothing here converts, validates or orders these values, so code that casts raw
 * integers into them must check the range itself.
 */
namespace A {
    
    
    /// <summary>
    /// Every member has an explicit value and no two members share one, so turning a member into
    /// its name and parsing that name back gives the same member. The values have gaps, so casting
    /// an arbitrary int such as 1000 yields a value with no name; Enum.IsDefined can tell the two
    /// cases apart. The default underlying type, int, easily holds the largest value, 65001.
    /// </summary>
    public enum CodePage {
        
        /// <summary>
        /// Members are declared by family, not by number. Enum.GetValues returns them sorted by
        /// value, so this entry (874) comes between DosGreekModern (869) and ShiftJis (932) rather
        /// than first.
        /// </summary>
        WindowsThai = 874,
        
        ShiftJis = 932,
        
        Gb2312 = 936,
        
        WindowsKorean = 949,
        
        Big5 = 950,
        
        Utf16LittleEndian = 1200,
        
        Utf16BigEndian = 1201,
        
        WindowsCentralEuropean = 1250,
        
        WindowsCyrillic = 1251,
        
        WindowsWesternEuropean = 1252,
        
        WindowsGreek = 1253,
        
        WindowsTurkish = 1254,
        
        WindowsHebrew = 1255,
        
        WindowsArabic = 1256,
        
        WindowsBaltic = 1257,
        
        WindowsVietnamese = 1258,
        
        AutoSelectEurope = 50001,
        
        AutoSelectJapanese = 50932,
        
        AutoSelectChineseSimplified = 50936,
        
        AutoSelectKorean = 50949,
        
        AutoSelectChineseTraditional = 50950,
        
        AutoSelectCyrillic = 51251,
        
        AutoSelectGreek = 51253,
        
        AutoSelectArabic = 51256,
        
        Iso8859Latin1 = 28591,
        
        Iso8859Latin2 = 28592,
        
        Iso8859Latin3 = 28593,
        
        Iso8859Baltic = 28594,
        
        Iso8859Cyrillic = 28595,
        
        Iso8859Arabic = 28596,
        
        Iso8859Greek = 28597,
        
        Iso8859HebrewVisual = 28598,
        
        Iso8859Turkish = 28599,
        
        Iso8859Latin9 = 28605,
        
        Iso8859HebrewLogical = 38598,
        
        Iso2022Japanese = 50220,
        
        Iso2022JapaneseHalfWidthKatakana = 50221,
        
        Iso2022JapaneseShiftInOut = 50222,
        
        Iso2022Korean = 50225,
        
        Iso2022ChineseSimplified = 50227,
        
        Iso2022ChineseTraditional = 50229,
        
        MacRoman = 10000,
        
        MacJapanese = 10001,
        
        MacChineseTraditional = 10002,
        
        MacKorean = 10003,
        
        MacArabic = 10004,
        
        MacHebrew = 10005,
        
        MacGreek = 10006,
        
        MacCyrillic = 10007,
        
        MacChineseSimplified = 10008,
        
        MacRomanian = 10010,
        
        MacUkrainian = 10017,
        
        MacCentralEuropean = 10029,
        
        MacIcelandic = 10079,
        
        MacTurkish = 10081,
        
        MacCroatian = 10082,
        
        /// <summary>
        /// At 37 this is the smallest value in the enumeration, so any listing sorted by value puts
        /// it first, even though it is declared partway through.
        /// </summary>
        EbcdicUsCanada = 37,
        
        EbcdicInternational = 500,
        
        EbcdicLatin2 = 870,
        
        EbcdicGreekModern = 875,
        
        EbcdicTurkishLatin5 = 1026,
        
        EbcdicGermany = 20273,
        
        EbcdicDenmarkNorway = 20277,
        
        EbcdicFinlandSweden = 20278,
        
        EbcdicItaly = 20280,
        
        EbcdicLatinAmericaSpain = 20284,
        
        EbcdicUnitedKingdom = 20285,
        
        EbcdicJapaneseKatakana = 20290,
        
        EbcdicFrance = 20297,
        
        EbcdicArabic = 20420,
        
        EbcdicGreek = 20423,
        
        EbcdicHebrew = 20424,
        
        EbcdicKoreanExtended = 20833,
        
        EbcdicThai = 20838,
        
        EbcdicIcelandic = 20871,
        
        EbcdicTurkish = 20905,
        
        /// <summary>
        /// This member is declared after EbcdicTurkish even though its number, 20880, is lower than
        /// 20905. Code that relies on a member's position instead of its value will see a different
        /// order.
        /// </summary>
        EbcdicCyrillicRussian = 20880,
        
        EbcdicCyrillicSerbianBulgarian = 21025,
        
        EbcdicJapaneseKatakanaExtended = 50930,
        
        EbcdicUsCanadaJapanese = 50931,
        
        EbcdicKoreanExtendedKorean = 50933,
        
        EbcdicChineseSimplifiedExtended = 50935,
        
        EbcdicUsCanadaChineseTraditional = 50937,
        
        EbcdicJapaneseLatinExtended = 50939,
        
        DosUnitedStates = 437,
        
        DosGreek = 737,
        
        DosBaltic = 775,
        
        DosWesternEuropean = 850,
        
        DosCentralEuropean = 852,
        
        DosCyrillic = 855,
        
        DosTurkish = 857,
        
        DosPortuguese = 860,
        
        DosIcelandic = 861,
        
        DosHebrew = 862,
        
        DosFrenchCanadian = 863,
        
        DosArabic = 864,
        
        DosNordic = 865,
        
        DosCyrillicRussian = 866,
        
        DosGreekModern = 869,
        
        EucJapanese = 51932,
        
        EucChineseSimplified = 51936,
        
        EucKorean = 51949,
        
        EucChineseTraditional = 51950,
        
        IsciiDevanagari = 57002,
        
        IsciiBengali = 57003,
        
        IsciiTamil = 57004,
        
        IsciiTelugu = 57005,
        
        IsciiAssamese = 57006,
        
        IsciiOriya = 57007,
        
        IsciiKannada = 57008,
        
        IsciiMalayalam = 57009,
        
        IsciiGujarati = 57010,
        
        IsciiPunjabi = 57011,
        
        Asmo708Arabic = 708,
        
        DosArabicTransparent = 720,
        
        KoreanJohab = 1361,
        
        CnsTaiwan = 20000,
        
        TcaTaiwan = 20001,
        
        EtenTaiwan = 20002,
        
        Ibm5550Taiwan = 20003,
        
        TeleTextTaiwan = 20004,
        
        WangTaiwan = 20005,
        
        Ia5WesternEuropean = 20105,
        
        Ia5German = 20106,
        
        Ia5Swedish = 20107,
        
        Ia5Norwegian = 20108,
        
        UsAscii = 20127,
        
        T61 = 20261,
        
        Iso6937 = 20269,
        
        Koi8Russian = 20866,
        
        ExtendedAlphaLowercase = 21027,
        
        Koi8Ukrainian = 21866,
        
        Europa = 29001,
        
        HzGb2312 = 52936,
        
        Gb18030 = 54936,
        
        Utf7 = 65000,
        
        /// <summary>
        /// At 65001 this is the largest value. Together with Utf7 at 65000, it ends any listing
        /// sorted by value.
        /// </summary>
        Utf8 = 65001,
    }
    
    
    /// <summary>
    /// The seven values run without gaps from 0 to 6, so a cast int has a name exactly when it lies
    /// in that range. Numeric comparisons between members follow the ordinal names.
    /// </summary>
    public enum StateKind {
        
        /// <summary>
        /// Because its value is zero, this is what default(StateKind) and any unassigned field of
        /// this type read as.
        /// </summary>
        First = 0,
        
        Second = 1,
        
        Third = 2,
        
        Fourth = 3,
        
        Fifth = 4,
        
        Sixth = 5,
        
        Seventh = 6,
    }
}
