using SOCUtility.Common;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.VariableManager.PushPullGenerator;
using SOCUtility.VariableManager.VariableAddrGenerator;
using SOCUtility.VariableManager.VariableTagGenerator;
using Xunit;

namespace ConverterTests.SOCUtility
{
    public class VariableGeneratorTests
    {
        /// <summary>
        /// Each generator is found by its type name and fetched from its static GetInstance. A
        /// renamed class fails only at run time, because GetType returns null and the next call
        /// throws.
        /// </summary>
        private static IVariableTagGenerator TagGenerator(string name)
        {
            var type = typeof(VarGenForMissingFB).Assembly.GetType("SOCUtility.VariableManager.VariableTagGenerator." + name);
            return (IVariableTagGenerator)type.GetMethod("GetInstance").Invoke(null, null);
        }

        /// <summary>
        /// Tag naming drops the '%' and ignores spaces. An immediate index becomes "__I" plus the
        /// number, a constant or variable index becomes "__" plus its name, and a length becomes
        /// "_L" plus the number. For example, "%MD10[3] : 4" gives "MD10__I3_L4".
        /// </summary>
        [Theory]
        [InlineData("VarGenForMissingFB", "%MD5", "MD5")]
        [InlineData("VarGenForArrayOfObjects", "%MD10:5", "MD10_L5")]
        [InlineData("VarGenForIndexedEleImmediateIndex", "%KF8[ 3 ]", "KF8__I3")]
        [InlineData("VarGenForIndexedEleConstantIndex", "%KD2[IDX]", "KD2__IDX")]
        [InlineData("VarGenForIndexedEleVariableIndex", "%MF4[%MW7]", "MF4__MW7")]
        [InlineData("VarGenForIndexedSliceImmediateIndex", "%MD10[3] : 4", "MD10__I3_L4")]
        [InlineData("VarGenForIndexedSliceConstIndex", "%KD2[IDX]:3", "KD2__IDX_L3")]
        [InlineData("VarGenForIndexedSliceVariableIndex", "%MF4[%KW7]:2", "MF4__KW7_L2")]
        [InlineData("VarGenForTaggedIndexedEleImmediateIndex", "Tank[ 3 ]", "Tank__I3")]
        [InlineData("VarGenForTaggedIndexedEleVariableConstIndex", "Buf[%MW100]", "Buf__MW100")]
        public void TagGenerators_NameTheTagAfterAddressIndexAndLength(string generator, string address, string expectedTag)
        {
            var tagGenerator = TagGenerator(generator);

            // IsMatch is invoked by reflection on the concrete generator type.
            Assert.True((bool)tagGenerator.GetType().GetMethod("IsMatch").Invoke(tagGenerator, new object[] { address }));
            Assert.Equal(expectedTag, tagGenerator.GenerateVariableTag(address));
        }

        /// <summary>
        /// Each generator accepts only its own form. A plain address is not an array, an element
        /// with a length is not a plain element, an input word is not accepted as an index, and %MW
        /// is not a double-word missing-FB address.
        /// </summary>
        [Theory]
        [InlineData("VarGenForArrayOfObjects", "%MD10")]
        [InlineData("VarGenForIndexedEleImmediateIndex", "%MD10[3]:4")]
        [InlineData("VarGenForIndexedSliceImmediateIndex", "%MD10[3]")]
        [InlineData("VarGenForIndexedEleVariableIndex", "%MF4[%IW7]")]
        [InlineData("VarGenForMissingFB", "%MW5")]
        public void TagGenerators_RejectOtherAddressForms(string generator, string address)
        {
            var tagGenerator = TagGenerator(generator);

            Assert.False((bool)tagGenerator.GetType().GetMethod("IsMatch").Invoke(tagGenerator, new object[] { address }));
        }

        [Fact]
        public void TagGenerator_AnalyzeSortsAddressesByAreaUntilReset()
        {
            // The generator is a singleton, so addresses left by earlier tests are cleared first.
            // The lowercase "%md" still goes into the MD list, with its original text kept.
            var generator = VarGenForIndexedSliceVariableIndex.GetInstance();
            generator.ResetAnalysisData();

            generator.Analyze("%md2[%MW1]:2");
            generator.Analyze("%KD4[%MW1]:2");
            generator.Analyze("%MF6[%MW1]:2");
            generator.Analyze("%KF8[%MW1]:2");

            Assert.Equal(new[] { "%md2[%MW1]:2" }, generator.MdDirectAddresses);
            Assert.Equal(new[] { "%KD4[%MW1]:2" }, generator.KdDirectAddresses);
            Assert.Equal(new[] { "%MF6[%MW1]:2" }, generator.MfDirectAddresses);
            Assert.Equal(new[] { "%KF8[%MW1]:2" }, generator.KfDirectAddresses);
            generator.ResetAnalysisData();
            Assert.Empty(generator.MdDirectAddresses);
        }

        /// <summary>
        /// A double word at an even offset n maps to the word address with the same n, and the
        /// length suffix is dropped. An odd offset gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("%MD10", "%MW10")]
        [InlineData("%MF10 : 4", "%MW10")]
        [InlineData("%MD11", "")]
        [InlineData("%KD4", "%KW4")]
        [InlineData("%KF5:2", "")]
        public void AddressGenerators_MapDoubleWordsToTheWordAtTheSameEvenOffset(string address, string expected)
        {
            IVariableAddrGenerator generator = address.StartsWith("%K")
                ? KWtypeAddressGenerator.GetInstance()
                : MWtypeAddressGenerator.GetInstance();

            Assert.Equal(expected, generator.GenerateVariableAddress(address));
        }

        /// <summary>
        /// Each double-word element takes two words, so the index and the length are both doubled:
        /// "%MD10[i]:3" becomes "%MW10[i * 2]:6". Constants (%KD) get a Pull even when PUSH is
        /// asked for. A word address (%MW) gives an empty string.
        /// </summary>
        [Theory]
        [InlineData("%MD10[i]:3", "PUSH", "Push_ArMD (IN := Tag, OUT => %MW10[i * 2]:6);")]
        [InlineData("%MD10[ i ]:3", "PUSH", "Push_ArMD (IN := Tag, OUT => %MW10[i * 2]:6);")]
        [InlineData("%MF10[i]:3", "PULL", "Pull_ArMF (IN := %MW10[i * 2]:6, OUT => Tag);")]
        [InlineData("%KD4[j]:2", "PUSH", "Pull_ArKD (IN := %KW4[j * 2]:4, OUT => Tag);")]
        [InlineData("%MW4[j]:2", "PUSH", "")]
        public void IndexedSlicePushPull_CopiesTwoWordsPerElementAndConstantsOnlyPull(string address, string direction, string expected)
        {
            Assert.Equal(expected, PushPullGenForIndexedSliceConstIndex.GetInstance().GeneratePullPushStatement(address, "Tag", direction));
        }

        /// <summary>
        /// A DATE takes two words starting on an odd address: LOW is that word and HIGH the next
        /// one, so %MW11 uses %MW11 and %MW12. An even start gives an empty string. Five dates take
        /// 10 words, and a space inside the bounds is tolerated.
        /// </summary>
        [Theory]
        [InlineData("D1", "DATE", "%MW11", "Push", "Push_DATE (IN := D1, LOW => %MW11, HIGH => %MW12);")]
        [InlineData("D1", "DATE", "%MW11", "Pull", "Pull_DATE (LOW := %MW11, HIGH := %MW12, OUT=> D1);")]
        [InlineData("D1", "DATE", "%MW10", "Push", "")]
        [InlineData("Days", "ARRAY[1..5] OF DATE", "%MW11", "Push", "Push_ArDATE (IN := Days, OUT => %MW11:10);")]
        [InlineData("Days", "ARRAY[1..5] OF DATE", "%MW11", "Pull", "Pull_ArDATE (IN := %MW11:10, OUT => Days);")]
        [InlineData("Days", "ARRAY[1.. 5] OF DATE", "%MW11", "Push", "Push_ArDATE (IN := Days, OUT => %MW11:10);")]
        public void DatePushPull_SplitsDatesOverTwoWordsStartingOnAnOddWord(string tag, string type, string address, string operation, string expected)
        {
            IDataTypePushPullGenerator generator = type == "DATE"
                ? DateSingleObjectPushPullGenerator.GetInstance()
                : DateArrayObjectPushPullGenerator.GetInstance();

            Assert.Equal(expected, generator.GeneratePullPushStatementForDataType(new VariableToTokenMapping(tag, tag, type, address, operation)));
        }

        [Fact]
        public void MultiDimensionArray_ReadsBoundsAndWordsPerElementFromTheType()
        {
            const string type = "ARRAY[0..2, 1..4] OF DT";

            // Row and column sizes come back as the upper bounds as written (2 and 4), not as
            // element counts.
            Assert.Equal(new[] { 0, 2, 1, 4 }, new[]
            {
                MultiDimensionArrDfbHandler.GetRowStartIndex(type), MultiDimensionArrDfbHandler.GetRowSize(type),
                MultiDimensionArrDfbHandler.GetColoumnStartIndex(type), MultiDimensionArrDfbHandler.GetColoumnSize(type),
            });
            Assert.Equal(global::SOCUtility.Constants.EnumConstants.DataType.DT, MultiDimensionArrDfbHandler.GetDataType(type));
            // A DT element counts 4 and an INT element counts 2. A one-dimensional DINT array is
            // NOT_SUPPORTED.
            Assert.Equal(4, MultiDimensionArrConverter.GetMultiplierToConvertToIntType(type));
            Assert.Equal(2, MultiDimensionArrConverter.GetMultiplierToConvertToIntType("ARRAY[0..2,1..4] OF INT"));
            Assert.Equal(global::SOCUtility.Constants.EnumConstants.DataType.NOT_SUPPORTED, MultiDimensionArrDfbHandler.GetDataType("ARRAY[0..9] OF DINT"));
        }
    }
}
