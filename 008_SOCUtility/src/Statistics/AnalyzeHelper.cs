/*
 * Turns per-task analysis results into statistics kept on the Analyzer singleton. Each task-based
 * public method parses the task name into the Task enum, takes that task's UnityTask from
 * Analyzer.GetInstance().AnalysisData, and adds counts or report text to it. The two address-based
 * updates scan the executing assembly by reflection for generator classes and fetch each one's
 * singleton through a static GetInstance. They split each generator's address or variable lists
 * into read and write counts by checking every entry against a caller-supplied write list. That
 * list is held in WriteAddresslist while one of those two calls runs and is emptied at its end,
 * after which each matched generator's ResetAnalysisData is invoked when it exists. The remaining
 * methods merge missing-function-block counts and texts per section, store copies of detailed
 * reports, and set or append the Analyzer's initial-value data.
 */
namespace SOCUtility.Statistics
{
    using SOCUtility.Constants;
    using static SOCUtility.Constants.EnumConstants;
    using SOCUtility.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using UnityDataModelInterfaces.Constants;

    /// <summary>
    /// Its only state is the private WriteAddresslist property, which the read/write helpers below
    /// read instead of taking the write list as a parameter. Only the two address-based update
    /// methods set it, so those helpers are meaningful only while one of those methods is running,
    /// and concurrent calls on one instance would share the same list.
    /// </summary>
    public class AnalyzeHelper
    {
        #region Property

        /// <summary>
        /// Gets or sets the write address list.
        /// </summary>
        private List<string> WriteAddresslist { get; set; }

        /// <summary>
        /// Adds invalid-descriptor read/write counts for one task. Every class in the executing
        /// assembly that is concrete, implements IVariableTagGenerator and has an ObjectType
        /// property contributes to one of four counter groups, chosen by its ObjectType text. Types
        /// whose ObjectType is none of the four names are skipped by the counting, but they are
        /// still reset at the end.
        /// </summary>
        public void UpdateInvalidDescriptorStatisticsData(string programTask, List<string> writeDirectAddress)
        {
            // The caller's list object itself is stored, not a copy, so the Clear at the end of
            // this method empties the very list the caller passed in.
            WriteAddresslist = writeDirectAddress;
            // The third argument makes the match case-insensitive, so a name differing only in
            // letter case still parses; a name that is not a Task member makes Enum.Parse throw
            // ArgumentException before anything is counted.
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            // This method only reads the entry for the task and never creates one, so the task
            // must already be present in AnalysisData.
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];

            // GetTypes runs on every call and returns every type in this assembly, so the filter
            // below alone decides which types take part.
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                // GetInterface looks the interface up by its full name string. The ObjectType
                // check keeps out implementers without that property, because its value picks the
                // counter group.
                if (type.IsClass && (type.IsAbstract == false) && type.GetInterface(typeof(IVariableTagGenerator).ToString()) != null &&
                type.GetProperty("ObjectType") != null)
                {
                    // GetInstance is invoked with a null target, so each matching type needs a
                    // public static parameterless GetInstance; if GetMethod finds none it returns
                    // null and the Invoke call throws NullReferenceException.
                    object instObj = type.GetMethod("GetInstance").Invoke(null, null);
                    // ToString turns the property value, whatever its type, into text that is
                    // compared below with string.Equals, which is ordinal and case-sensitive.
                    string objectTpye = type.GetProperty("ObjectType").GetValue(instObj, null).ToString();
                    uint readMd = 0;
                    uint writeMd = 0;
                    uint readKd = 0;
                    uint readMf = 0;
                    uint writeMf = 0;
                    uint readKf = 0;
                    // SingleObject counts go to the plain Md/Kd/Mf/Kf fields. Example: an Md list
                    // {A,B,C} with write list {B} and a Kd list {X,Y} adds 2 to MdRead, 1 to
                    // MdWrite and 2 to KdRead.
                    if (objectTpye.Equals("SingleObject"))
                    {
                        // Both helpers fetch the singleton again through GetInstance and compare
                        // against the WriteAddresslist set above, so that assignment must come
                        // before these calls.
                        this.SetReadWriteAddressOfMdKd(type, out readMd, out writeMd, out readKd);
                        this.SetReadWriteAddressOfMfKf(type, out readMf, out writeMf, out readKf);
                        selectedTaskData.InvalidDescriptorStatistic.MdRead += readMd;
                        selectedTaskData.InvalidDescriptorStatistic.MdWrite += writeMd;
                        selectedTaskData.InvalidDescriptorStatistic.KdRead += readKd;
                        selectedTaskData.InvalidDescriptorStatistic.MfRead += readMf;
                        selectedTaskData.InvalidDescriptorStatistic.MfWrite += writeMf;
                        selectedTaskData.InvalidDescriptorStatistic.KfRead += readKf;
                    }
                    else if (objectTpye.Equals("ArrayObject"))
                    {
                        // Same two calls as the SingleObject branch; only the destination counters
                        // differ, here the Array fields.
                        this.SetReadWriteAddressOfMdKd(type, out readMd, out writeMd, out readKd);
                        this.SetReadWriteAddressOfMfKf(type, out readMf, out writeMf, out readKf);
                        selectedTaskData.InvalidDescriptorStatistic.MdArrayRead += readMd;
                        selectedTaskData.InvalidDescriptorStatistic.MdArrayWrite += writeMd;
                        selectedTaskData.InvalidDescriptorStatistic.KdArrayRead += readKd;
                        selectedTaskData.InvalidDescriptorStatistic.MfArrayRead += readMf;
                        selectedTaskData.InvalidDescriptorStatistic.MfArrayWrite += writeMf;
                        selectedTaskData.InvalidDescriptorStatistic.KfArrayRead += readKf;
                    }
                    else if (objectTpye.Equals("IndexObject"))
                    {
                        // IndexObject types feed the IndexSingle fields.
                        this.SetReadWriteAddressOfMdKd(type, out readMd, out writeMd, out readKd);
                        this.SetReadWriteAddressOfMfKf(type, out readMf, out writeMf, out readKf);
                        selectedTaskData.InvalidDescriptorStatistic.MdIndexSingleRead += readMd;
                        selectedTaskData.InvalidDescriptorStatistic.MdIndexSingleWrite += writeMd;
                        selectedTaskData.InvalidDescriptorStatistic.KdIndexSingleRead += readKd;
                        selectedTaskData.InvalidDescriptorStatistic.MfIndexSingleRead += readMf;
                        selectedTaskData.InvalidDescriptorStatistic.MfIndexSingleWrite += writeMf;
                        selectedTaskData.InvalidDescriptorStatistic.KfIndexSingleRead += readKf;
                    }
                    else if (objectTpye.Equals("SliceObject"))
                    {
                        // SliceObject types feed the ArrayIndexSingle fields, not the IndexSingle
                        // ones used by IndexObject.
                        this.SetReadWriteAddressOfMdKd(type, out readMd, out writeMd, out readKd);
                        this.SetReadWriteAddressOfMfKf(type, out readMf, out writeMf, out readKf);
                        selectedTaskData.InvalidDescriptorStatistic.MdArrayIndexSingleRead += readMd;
                        selectedTaskData.InvalidDescriptorStatistic.MdArrayIndexSingleWrite += writeMd;
                        selectedTaskData.InvalidDescriptorStatistic.KdArrayIndexSingleRead += readKd;
                        selectedTaskData.InvalidDescriptorStatistic.MfArrayIndexSingleRead += readMf;
                        selectedTaskData.InvalidDescriptorStatistic.MfArrayIndexSingleWrite += writeMf;
                        selectedTaskData.InvalidDescriptorStatistic.KfArrayIndexSingleRead += readKf;
                    }
                }
            }

            // Clearing goes through the stored reference, so the caller's list is empty once this
            // returns; a later call needs a freshly filled list.
            this.WriteAddresslist.Clear();
            // Runs only after the counting loop has finished with every generator, so no generator
            // is reset before its lists have been read.
            this.ResetInvalidDescriptorStatisticsData();
        }

        /// <summary>
        /// Visits the same types as the invalid-descriptor counting loop, including those whose
        /// ObjectType matched no branch there. A type without a public ResetAnalysisData method is
        /// left as it is.
        /// </summary>
        private void ResetInvalidDescriptorStatisticsData()
        {
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (type.IsClass && (type.IsAbstract == false) &&
                    type.GetInterface(typeof(IVariableTagGenerator).ToString()) != null && type.GetProperty("ObjectType") != null)
                {
                    // The singleton is fetched to serve as the target of the instance call below;
                    // it is fetched even when no reset method exists.
                    object instObj = type.GetMethod("GetInstance").Invoke(null, null);
                    // GetMethod returns null when no public method of that name exists, which the
                    // check below tolerates; an overloaded ResetAnalysisData would instead make
                    // GetMethod throw AmbiguousMatchException.
                    MethodInfo resetMethod = type.GetMethod("ResetAnalysisData");
                    if (resetMethod != null)
                    {
                        resetMethod.Invoke(instObj, null);
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of the reset above for IDataTypePushPullGenerator implementers, called at
        /// the end of UpdateAlignmentConstraintStatisticsData.
        /// </summary>
        private void ResetAlignmentConstraintStatisticsData()
        {
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (type.IsClass && (type.IsAbstract == false) &&
                    type.GetInterface(typeof(IDataTypePushPullGenerator).ToString()) != null && type.GetProperty("ObjectType") != null)
                {
                    object instObj = type.GetMethod("GetInstance").Invoke(null, null);
                    MethodInfo resetMethod = type.GetMethod("ResetAnalysisData");
                    if (resetMethod != null)
                    {
                        resetMethod.Invoke(instObj, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the read and write address of md kd.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="mdRead">The md read.</param>
        /// <param name="mdWrite">The md write.</param>
        /// <param name="kdRead">The kd read.</param>
        private void SetReadWriteAddressOfMdKd(Type type, out uint mdRead, out uint mdWrite, out uint kdRead)
        {
            // The outs are zeroed and then added to, so each call returns the counts of this one
            // type only; the caller does the accumulation into the task statistics.
            mdRead = 0;
            mdWrite = 0;
            kdRead = 0;
            object instObj = type.GetMethod("GetInstance").Invoke(null, null);
            // GetProperty must find MdDirectAddresses or this line throws NullReferenceException.
            // A null value, or one that is not a List<string>, becomes null through the as cast,
            // and then no Md counts are produced.
            List<string> mdList = type.GetProperty("MdDirectAddresses").GetValue(instObj, null) as List<string>;
            if (mdList != null)
            {
                // Converts the int Count to uint by going through invariant-culture text; a list
                // count is never negative, so the parse succeeds.
                uint mdTotal = uint.Parse(mdList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // Read counts the Md entries that have no equal string in the write list; every
                // other entry counts as a write, so read plus write always equals the list length.
                int read = this.GetReadDirectAddresses(mdList, this.WriteAddresslist);
                uint mdreadData = uint.Parse(read.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                mdRead += mdreadData;
                // mdreadData is the size of a subset of the same list, so it never exceeds mdTotal
                // and this uint subtraction cannot wrap.
                mdWrite += uint.Parse((mdTotal - mdreadData).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }

            // Kd entries are counted only as reads: the write list is not consulted and no Kd
            // write figure exists. The KdDirectAddresses property must exist, just as
            // MdDirectAddresses must.
            List<string> kdList = type.GetProperty("KdDirectAddresses").GetValue(instObj, null) as List<string>;
            if (kdList != null)
            {
                kdRead += uint.Parse(kdList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sets the read and write address of mf kf.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="mfRead">The mf read.</param>
        /// <param name="mfWrite">The mf write.</param>
        /// <param name="kfRead">The kf read.</param>
        private void SetReadWriteAddressOfMfKf(Type type, out uint mfRead, out uint mfWrite, out uint kfRead)
        {
            // Same scheme as the Md/Kd helper. For an Mf list {P,Q} and a write list {Q,R}, read
            // is 1 (P) and write is 1 (Q); R has no effect because only Mf entries are tested.
            mfRead = 0;
            mfWrite = 0;
            kfRead = 0;

            object instObj = type.GetMethod("GetInstance").Invoke(null, null);
            List<string> mfList = type.GetProperty("MfDirectAddresses").GetValue(instObj, null) as List<string>;
            if (mfList != null)
            {
                uint mfTotal = uint.Parse(mfList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                uint read = uint.Parse(this.GetReadDirectAddresses(mfList, this.WriteAddresslist).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                uint write = uint.Parse((mfTotal - read).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                mfRead += read;
                mfWrite += write;
            }

            // KfDirectAddresses must exist as a property; its whole count is added as reads.
            List<string> kfList = type.GetProperty("KfDirectAddresses").GetValue(instObj, null) as List<string>;
            if (kfList != null)
            {
                kfRead += uint.Parse(kfList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the read direct addresses.
        /// </summary>
        /// <param name="readWritelist">The read writelist.</param>
        /// <param name="writelist">The writelist.</param>
        /// <returns>Returns read direct addresses</returns>
        private int GetReadDirectAddresses(List<string> readWritelist, List<string> writelist)
        {
            // Works on a copy so the outer loop can keep enumerating readWritelist while entries
            // are removed; removing from the list being enumerated would throw
            // InvalidOperationException.
            List<string> countReadList = new List<string>(readWritelist);
            foreach (string readwriteAddress in readWritelist)
            {
                foreach (string writeAddress in writelist)
                {
                    // The comparison is ordinal and case-sensitive, so "a1" and "A1" are different
                    // addresses. Remove takes out the first equal element of the copy, so
                    // duplicates are handled one per outer pass: {A,A,B} against a write list {A}
                    // loses both A entries and returns 1.
                    if (writeAddress.Equals(readwriteAddress))
                    {
                        countReadList.Remove(readwriteAddress);
                        // One match is enough; break also stops a write list that holds the same
                        // address twice from removing a second copy of it.
                        break;
                    }
                }
            }

            // The result is the number of entries with no equal string in the write list, which
            // every caller treats as the read count. The work grows with the product of the two
            // list lengths.
            return countReadList.Count;
        }

        /// <summary>
        /// Gets the readwrite of data type single.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="read">The read.</param>
        /// <param name="write">The write.</param>
        private void GetReadwriteOfDataTypeSingle(Type type, out uint read, out uint write)
        {
            // Unlike the Md/Kd helpers, the outs are assigned directly rather than added to. If
            // the list is null, or its value is not a List<string>, both outs stay zero.
            read = 0;
            write = 0;

            object instObj = type.GetMethod("GetInstance").Invoke(null, null);
            // Variable names are checked against the same WriteAddresslist as the direct
            // addresses; names found there count as writes, all others as reads.
            List<string> varList = type.GetProperty("SingleReadWriteVariables").GetValue(instObj, null) as List<string>;
            if (varList != null)
            {
                uint varListCount = uint.Parse(varList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                uint mdreadData = uint.Parse(this.GetReadDirectAddresses(varList, this.WriteAddresslist).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // This cannot go below zero because mdreadData counts a subset of varList.
                uint writeCount = uint.Parse((varListCount - mdreadData).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                read = mdreadData;
                write = writeCount;
            }
        }

        /// <summary>
        /// Gets the readwrite of data type array.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="read">The read.</param>
        /// <param name="write">The write.</param>
        private void GetReadwriteOfDataTypeArray(Type type, out uint read, out uint write)
        {
            read = 0;
            write = 0;

            object instObj = type.GetMethod("GetInstance").Invoke(null, null);
            // Same computation as the single-variable helper, reading ArrayReadWriteVariables
            // instead.
            List<string> varList = type.GetProperty("ArrayReadWriteVariables").GetValue(instObj, null) as List<string>;
            if (varList != null)
            {
                uint varListCount = uint.Parse(varList.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                uint mdreadData = uint.Parse(this.GetReadDirectAddresses(varList, this.WriteAddresslist).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                uint writeCount = uint.Parse((varListCount - mdreadData).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                read = mdreadData;
                write = writeCount;
            }
        }

        /// <summary>
        /// Alignment-constraint counterpart of UpdateInvalidDescriptorStatisticsData. It scans
        /// IDataTypePushPullGenerator implementers instead. Each ObjectType of the form
        /// &lt;Type&gt;SingleTaggedVariable or &lt;Type&gt;ArrayTaggedVariable, for one of eight
        /// data types, is routed to that type's updater. Any other ObjectType is skipped.
        /// </summary>
        public void UpdateAlignmentConstraintStatisticsData(string programTask, List<string> writeDirectAddress)
        {
            // The caller's list is stored by reference here too and is emptied at the end of this
            // method.
            this.WriteAddresslist = writeDirectAddress;
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            // Task parsing and lookup follow the same rules as in the invalid-descriptor update:
            // case-insensitive parse, and the task entry must already exist.
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];

            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (type.IsClass && (type.IsAbstract == false) && type.GetInterface(typeof(IDataTypePushPullGenerator).ToString()) != null &&
                    type.GetProperty("ObjectType") != null)
                {
                    // A routed type needs a public static GetInstance, a readable ObjectType, and
                    // the SingleReadWriteVariables or ArrayReadWriteVariables property read by the
                    // helpers.
                    object instObj = type.GetMethod("GetInstance").Invoke(null, null);
                    string objectTpye = type.GetProperty("ObjectType").GetValue(instObj, null).ToString();

                    // The single and the array name go to one updater, which tells them apart
                    // again by comparing with the single name.
                    if (objectTpye.Equals("DintSingleTaggedVariable") ||
                        objectTpye.Equals("DintArrayTaggedVariable"))
                    {
                        this.UpdateDintStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("DateSingleTaggedVariable") ||
                        objectTpye.Equals("DateArrayTaggedVariable"))
                    {
                        this.UpdateDateStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("DtSingleTaggedVariable") ||
                        objectTpye.Equals("DtArrayTaggedVariable"))
                    {
                        this.UpdateDtStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("DwordSingleTaggedVariable") ||
                        objectTpye.Equals("DwordArrayTaggedVariable"))
                    {
                        this.UpdateDwordStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("RealSingleTaggedVariable") ||
                        objectTpye.Equals("RealArrayTaggedVariable"))
                    {
                        this.UpdateRealStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("TimeSingleTaggedVariable") ||
                        objectTpye.Equals("TimeArrayTaggedVariable"))
                    {
                        this.UpdateTimeStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("TodSingleTaggedVariable") ||
                        objectTpye.Equals("TodArrayTaggedVariable"))
                    {
                        this.UpdateTodStatisticsData(type, objectTpye, selectedTaskData);
                    }
                    else if (objectTpye.Equals("UdintSingleTaggedVariable") ||
                        objectTpye.Equals("UdintArrayTaggedVariable"))
                    {
                        this.UpdateUdintStatisticsData(type, objectTpye, selectedTaskData);
                    }
                }
            }

            // Empties the caller's list and then resets the generators, only after every one of
            // them has been counted.
            this.WriteAddresslist.Clear();
            this.ResetAlignmentConstraintStatisticsData();
        }

        /// <summary>
        /// Adds the multi-dimensional array and structure counts held in the SOCUtility manager's
        /// MultiDimArrAndStructStatisticsData to the task. It uses no write list and clears
        /// nothing, so calling it twice with the same data adds the same numbers twice.
        /// </summary>
        public void UpdateMultiDimAlignmentConstraintStatisticsData(string programTask)
        {
            // Read and write occurrences are indexed below by each of the eight data types DINT,
            // UDINT, DWORD, REAL, DATE, TIME, TOD and DT.
            MultiDimArrAndStructStatisticsData data = SOCUtilityManager.GetSOCUtility().MultiDimArrAndStructStatisticsData;
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DintArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.DINT];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DintArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.DINT];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.UdintArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.UDINT];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.UdintArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.UDINT];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DwordArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.DWORD];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DwordArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.DWORD];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.RealArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.REAL];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.RealArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.REAL];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DateArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.DATE];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DateArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.DATE];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.TimeArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.TIME];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.TimeArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.TIME];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.TodArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.TOD];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.TodArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.TOD];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DtArrayRead +=
                data.MultiDimArrVarTypeReadOcuurances[EnumConstants.DataType.DT];
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.DtArrayWrite +=
                data.MultiDimArrVarTypeWriteOcuurances[EnumConstants.DataType.DT];
            // Structure counts are single totals, added without any per-type split.
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.StructRead +=
                data.StructReadCount;
            selectedTaskData.AlignmentConstraintStatisticForMultiDimArrayStruct.StructWrite +=
                data.StrctWriteCount;
        }

        /// <summary>
        /// Updates the udint statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateUdintStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Any name other than the single one takes the array path. The dispatcher passes only
            // the two Udint names, so here that means UdintArrayTaggedVariable.
            if (objectType.Equals("UdintSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                // The helper returns this type's counts alone, and they are added onto the task's
                // running totals.
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.UdintSingleRead += read;
                unityTask.AlignmentConstraintStatistic.UdintSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                // Example: four array names of which one is in the write list add 3 to
                // UdintArrayRead and 1 to UdintArrayWrite.
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.UdintArrayRead += read;
                unityTask.AlignmentConstraintStatistic.UdintArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the tod statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateTodStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Same split as the Udint updater: the single name uses SingleReadWriteVariables, and
            // any other name uses ArrayReadWriteVariables.
            if (objectType.Equals("TodSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.TodSingleRead += read;
                unityTask.AlignmentConstraintStatistic.TodSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.TodArrayRead += read;
                unityTask.AlignmentConstraintStatistic.TodArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the time statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateTimeStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // The dispatcher sends only the two Time names here, so the else branch handles
            // TimeArrayTaggedVariable.
            if (objectType.Equals("TimeSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.TimeSingleRead += read;
                unityTask.AlignmentConstraintStatistic.TimeSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.TimeArrayRead += read;
                unityTask.AlignmentConstraintStatistic.TimeArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the real statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateRealStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Real variables follow the same single/array split, with results added to the Real
            // counters.
            if (objectType.Equals("RealSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.RealSingleRead += read;
                unityTask.AlignmentConstraintStatistic.RealSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.RealArrayRead += read;
                unityTask.AlignmentConstraintStatistic.RealArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the dword statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateDwordStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Dword single and array counts are kept in separate fields and accumulated the same
            // way.
            if (objectType.Equals("DwordSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DwordSingleRead += read;
                unityTask.AlignmentConstraintStatistic.DwordSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DwordArrayRead += read;
                unityTask.AlignmentConstraintStatistic.DwordArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the dt statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateDtStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Dt names select between the single and array helpers exactly as in the other
            // updaters.
            if (objectType.Equals("DtSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DtSingleRead += read;
                unityTask.AlignmentConstraintStatistic.DtSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DtArrayRead += read;
                unityTask.AlignmentConstraintStatistic.DtArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the date statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateDateStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Date single names use SingleReadWriteVariables; every other name reaching here uses
            // ArrayReadWriteVariables.
            if (objectType.Equals("DateSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DateSingleRead += read;
                unityTask.AlignmentConstraintStatistic.DateSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DateArrayRead += read;
                unityTask.AlignmentConstraintStatistic.DateArrayWrite += write;
            }
        }

        /// <summary>
        /// Updates the dint statistics data.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="unityTask">The unity task.</param>
        private void UpdateDintStatisticsData(Type type, string objectType, UnityTask unityTask)
        {
            // Dint is dispatched first by the caller but is handled like every other data type.
            if (objectType.Equals("DintSingleTaggedVariable"))
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeSingle(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DintSingleRead += read;
                unityTask.AlignmentConstraintStatistic.DintSingleWrite += write;
            }
            else
            {
                uint read = 0;
                uint write = 0;
                this.GetReadwriteOfDataTypeArray(type, out read, out write);
                unityTask.AlignmentConstraintStatistic.DintArrayRead += read;
                unityTask.AlignmentConstraintStatistic.DintArrayWrite += write;
            }
        }

        /// <summary>
        /// Merges a function-block use count into the task's per-section table. The count is added
        /// to an existing entry for identifiedFB, or stored as a new entry, and a section seen for
        /// the first time gets a new MissingFfBsStatistic. Example: a section holding {"F": 2} and
        /// a call with "F", 3 leaves {"F": 5}.
        /// </summary>
        public void UpdateMissingFFBsStatisticsDataForAnalysis(string programTask, ProgramSectionType sectionType, string identifiedFB, int fbUseCount)
        {
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            // Stays true until a matching section is seen; still being true after the loop means a
            // new section entry must be added.
            bool isFoundSection = true;

            // Looks for sectionType by walking the entries. The match case changes only the inner
            // table, which does not disturb the enumeration of the outer collection.
            foreach (System.Collections.Generic.KeyValuePair<ProgramSectionType, MissingFfBsStatistic> item in selectedTaskData.MissingFfBsStatistics)
            {
                if (item.Key == sectionType)
                {
                    isFoundSection = false;
                    // A section may exist with no count table yet, for example one created by the
                    // conversion method below, which fills only the report side.
                    if (item.Value.FfbAnalysisData == null)
                    {
                        item.Value.FfbAnalysisData = new Dictionary<string, int>();
                    }

                    if (item.Value.FfbAnalysisData.ContainsKey(identifiedFB))
                    {
                        item.Value.FfbAnalysisData[identifiedFB] += fbUseCount;
                        // Leaves the loop once the count has been merged.
                        break;
                    }
                    else
                    {
                        item.Value.FfbAnalysisData.Add(identifiedFB, fbUseCount);
                    }
                }
            }

            // The new section is added only after the loop has ended, because adding to a standard
            // collection while enumerating it throws InvalidOperationException.
            if (isFoundSection)
            {
                MissingFfBsStatistic ffbStatistics = new MissingFfBsStatistic();
                ffbStatistics.FfbAnalysisData = new Dictionary<string, int>();
                ffbStatistics.FfbAnalysisData.Add(identifiedFB, fbUseCount);
                selectedTaskData.MissingFfBsStatistics.Add(sectionType, ffbStatistics);
            }
        }

        /// <summary>
        /// Appends conversion text per FB program within a section. An existing entry gets
        /// "&lt;br&gt;" and then the new text, while a new entry starts with the text alone.
        /// Example: an entry holding "x" and a call with "y" becomes "x&lt;br&gt;y".
        /// </summary>
        public void UpdateMissingFFBsStatisticsDataForConversion(string programTask, ProgramSectionType sectionType, string identifiedFBProgram, string conversionTxt)
        {
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            bool isFoundSection = true;

            foreach (System.Collections.Generic.KeyValuePair<ProgramSectionType, MissingFfBsStatistic> item in selectedTaskData.MissingFfBsStatistics)
            {
                if (item.Key == sectionType)
                {
                    isFoundSection = false;
                    // The section may already exist from the analysis method with only its count
                    // table, so the report table is created on demand.
                    if (item.Value.MissingFfBsStatisticReport == null)
                    {
                        item.Value.MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>();
                    }

                    if (item.Value.MissingFfBsStatisticReport.ContainsKey(identifiedFBProgram))
                    {
                        StringBuilder updateStatistic = item.Value.MissingFfBsStatisticReport[identifiedFBProgram];
                        updateStatistic.Append("<br>");
                        updateStatistic.Append(conversionTxt);
                        break;
                    }
                    else
                    {
                        // Looks the section up again by key, which reaches the same statistic
                        // object as item.Value; adding to its inner table does not disturb the
                        // outer enumeration.
                        selectedTaskData.MissingFfBsStatistics[item.Key].MissingFfBsStatisticReport.Add(identifiedFBProgram, new StringBuilder(conversionTxt));
                    }
                }
            }

            // Added after the loop for the same enumeration reason as in the analysis method; the
            // new statistic has no FfbAnalysisData until the analysis method creates it.
            if (isFoundSection)
            {
                MissingFfBsStatistic ffbStatistics = new MissingFfBsStatistic();
                ffbStatistics.MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>();
                ffbStatistics.MissingFfBsStatisticReport.Add(identifiedFBProgram, new StringBuilder(conversionTxt));
                selectedTaskData.MissingFfBsStatistics.Add(sectionType, ffbStatistics);
            }
        }

        /// <summary>
        /// Stores one program's invalid-descriptor report for the task, keyed by a new ProgramInfo
        /// built from the program name and section type. A null report stores nothing.
        /// </summary>
        public void UpdateDetailedReportForInvalidDesc(string programTask, string programName, ProgramSectionType programType, StringBuilder reportData)
        {
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            ProgramInfo programInfo = new ProgramInfo();
            programInfo.ProgName = programName;
            programInfo.ProgType = programType;

            if (reportData != null)
            {
                // Copies the builder's text, so later changes the caller makes to reportData do
                // not alter the stored report.
                selectedTaskData.InvalidDescriptorStatistic.InvalidDescriptorReport.Add(programInfo, new StringBuilder(reportData.ToString()));
            }
        }

        /// <summary>
        /// There is no null check here: a null reportData makes the Dictionary copy constructor
        /// throw ArgumentNullException. SystemBitInformation must already hold an entry for
        /// programType.
        /// </summary>
        public void UpdateDetailedReportForSystemBits(string programTask, string programName, ProgramSectionType programType, Dictionary<string, int> reportData)
        {
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            ProgramInfo programInfo = new ProgramInfo();
            programInfo.ProgName = programName;
            programInfo.ProgType = programType;

            // The dictionary is copied, so the caller can reuse or clear reportData afterwards.
            selectedTaskData.SystemBitInformation[programType].SystemBitorWordList.Add(programInfo, new Dictionary<string, int>(reportData));
        }

        [ExcludeFromCodeCoverage]
        public void UpdateInitialValueDataForSingleVariables(int singleVariableDataCount)
        {
            // Only a positive count replaces the stored value, and it overwrites rather than adds.
            // Zero or a negative count leaves the previous value in place.
            if (singleVariableDataCount > 0)
            {
                Analyzer.GetInstance().SingleVariableCount = singleVariableDataCount;
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateInitialValueDataForOneDimensionalArray(int oneDimensionalVariableCount)
        {
            // Same rule as for single variables: only a positive count replaces the stored
            // one-dimensional count.
            if (oneDimensionalVariableCount > 0)
            {
                Analyzer.GetInstance().OneDimensionVariableCount = oneDimensionalVariableCount;
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateInitialValueDataForTwoDimensionalArray(int twoDimensionalVariableCount, int anyTypeArray)
        {
            // The two counts are checked separately, so one can be updated while the other keeps
            // its earlier value.
            if (twoDimensionalVariableCount > 0)
            {
                Analyzer.GetInstance().TwoDimensionVariableCount = twoDimensionalVariableCount;
            }

            if (anyTypeArray > 0)
            {
                Analyzer.GetInstance().AnyDimensionArrayCount = anyTypeArray;
            }
        }

        public void UpdateInitialValueDataForDataStructure(int nestDataStuct, int nonNestedDataStruct, int anyTypeDataStruct)
        {
            // Each of the three structure counts is stored only when positive, independently of
            // the other two.
            if (nestDataStuct > 0)
            {
                Analyzer.GetInstance().NestedDataStructureDimensionVariableCount = nestDataStuct;
            }

            if (nonNestedDataStruct > 0)
            {
                Analyzer.GetInstance().NonNestedDataStructureVariableCount = nonNestedDataStruct;
            }

            if (anyTypeDataStruct > 0)
            {
                Analyzer.GetInstance().AnytypeDataStructureDimensionVariableCount = anyTypeDataStruct;
            }
        }

        /// <summary>
        /// Same as the invalid-descriptor report method, but the copy goes into the
        /// alignment-constraint report collection.
        /// </summary>
        public void UpdateDetailedReportForAlignmentConstraint(string programTask, string programName, ProgramSectionType programType, StringBuilder reportData)
        {
            Task task = (Task)Enum.Parse(typeof(Task), programTask, true);
            UnityTask selectedTaskData = Analyzer.GetInstance().AnalysisData[task];
            ProgramInfo programInfo = new ProgramInfo();
            programInfo.ProgName = programName;
            programInfo.ProgType = programType;

            if (reportData != null)
            {
                selectedTaskData.AlignmentConstraintStatistic.AlignmentConstraintReport.Add(programInfo, new StringBuilder(reportData.ToString()));
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateInitialValueDataForConversionReport(InitialValueDataTypes enumValue, List<string> analysisData)
        {
            // Errors are logged and then rethrown with throw;, which keeps the original stack
            // trace for the caller.
            try
            {
                // A null or empty list skips the work, so the InitialValueAnalysisData entry for
                // enumValue is not touched.
                if (analysisData != null && analysisData.Count > 0)
                {
                    foreach (string item in analysisData)
                    {
                        // Items are appended in list order with no separator added here; for
                        // example ["a", "b"] appends "ab". An entry for enumValue must already
                        // exist in InitialValueAnalysisData.
                        Analyzer.GetInstance().InitialValueAnalysisData[enumValue].Append(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValueDataForConversionReport", ex);
                throw;
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateInitialValueDataForKdKfAddress(int kdEveAddressCount, int kdOddAddressCount, int kfEvenAddressCount, int kfOddAddressCount)
        {
            try
            {
                // Unlike the other initial-value setters, all four counts are assigned
                // unconditionally, so zero does replace a stored count.
                Analyzer.GetInstance().KdEvenAddressCount = kdEveAddressCount;
                Analyzer.GetInstance().KdOddAddressCount = kdOddAddressCount;
                Analyzer.GetInstance().KfEvenAddressCount = kfEvenAddressCount;
                Analyzer.GetInstance().KfOddAddressCount = kfOddAddressCount;
            }
            catch (Exception ex)
            {
                // Logged with the same labels as the conversion-report method, then rethrown.
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValueDataForConversionReport", ex);
                throw;
            }
        }
        #endregion
    }
}
