using System;
using Quabetro.INSITE.ClassAdi;

namespace Quabetro.INSITE.INSITEUtilities
{
    /// <summary>
    ///This is a utility class that performs multiple operations on the vector 
    ///data (i.e. azimuth scope/ resistivity scope data). This class will perform 
    ///operations like get scalar values from the vectors, re-sample the number 
    ///of elements as required and invert the vector plots. All these operations 
    ///will take into account the bit array associated and do computations accordingly.
    /// </summary>
    public class GeneralVectorUtil
    {
        #region Enums

        /// <summary>
        /// Interpolation used when a scalar is computed from a range of vector elements.
        /// </summary>
        private enum AdiGenVectorInterpolationType
        {
            /// <summary>
            /// Weighted average; the range must lie inside the vector's bounds.
            /// </summary>
            WEIGHTED_AVG,
            /// <summary>
            /// Azimuthal weighted average; the range may wrap around the vector's end.
            /// </summary>
            AZI_WEIGHTED_AVG
        };
        #endregion

        private double m_dXStart;
        private double m_dXEnd;
        private ClassAdi.VectorVariableAttributes.VectorDataType m_YAxisType;
        /// <summary>
        /// Creates a utility for a vector whose elements have the given data type
        /// and which spans the X axis from dXStart to dXEnd.
        /// </summary>
        public GeneralVectorUtil(VectorVariableAttributes.VectorDataType yAxisType, double dXStart, double dXEnd)
        {
            m_dXStart = dXStart;
            m_dXEnd = dXEnd;
            m_YAxisType = yAxisType;
        }

        /// <summary>
        /// Splits the vector's X range into nResample equal slices and averages each one with
        /// AZI_WEIGHTED_AVG. OutBuffer gets a new array whose element type matches m_YAxisType, and
        /// pOutBitArray marks the slices that produced a value. The return value reflects only the
        /// last slice. nResample 0 gives no slices and false, and an unlisted type leaves OutBuffer
        /// as passed.
        /// </summary>
        public bool ResampleElements(int nBins, object binArray, BitField pBitArray, int nResample, ref object OutBuffer, ref BitField pOutBitArray)
        {
            bool retVal = false;
            //  Divide the vector into nResample(Specified user) number of divisions//
            double dStart = m_dXStart;
            double dEnd = m_dXEnd;
            // Example: X from 0 to 360 with nResample 4 gives deltaX 90 and slices 0-90, 90-180,
            // 180-270 and 270-360.
            double deltaX = (dEnd - dStart) / nResample;
            double dOutVal = 0;
            pOutBitArray = new BitField(nResample);
            switch (m_YAxisType)
            {
                case VectorVariableAttributes.VectorDataType.LONG_TYPE:
                    {
                        OutBuffer = new sbyte[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            // Each end is the previous end plus deltaX, so rounding can push the
                            // last end slightly past m_dXEnd; ComputeScalar clamps it.
                            dEnd = dStart + deltaX;
                            // binArray must be an sbyte[] for this type; the zero passed in only
                            // selects T.
                            retVal = ComputeScalar<sbyte>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (sbyte)dOutVal, ref dOut);
                            // The double average is narrowed by a cast, which truncates toward
                            // zero for integral types, so 2.7 is stored as 2. A slice with no
                            // value keeps the array default of 0.
                            if (retVal)
                            {
                                ((sbyte[])OutBuffer)[i] = (sbyte)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            // Slices are contiguous: the next one begins where this one ended.
                            dStart = dEnd;
                        }
                    }
                    break;
                case VectorVariableAttributes.VectorDataType.BYTE_TYPE:
                    {
                        OutBuffer = new byte[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<byte>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (byte)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((byte[])OutBuffer)[i] = (byte)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }
                    break;
                case VectorVariableAttributes.VectorDataType.SHORT_TYPE:
                    {
                        OutBuffer = new short[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<short>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (short)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((short[])OutBuffer)[i] = (short)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }
                    break;
                case VectorVariableAttributes.VectorDataType.USHORT_TYPE:
                    {
                        OutBuffer = new ushort[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<ushort>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (ushort)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((ushort[])OutBuffer)[i] = (ushort)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }

                    break;
                case VectorVariableAttributes.VectorDataType.INT_TYPE:
                    {
                        OutBuffer = new int[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<int>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (int)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((int[])OutBuffer)[i] = (int)((double)dOut);
                                pOutBitArray[i] = true;
                            }
                            else
                            {
                                pOutBitArray[i] = false;
                            }
                            dStart = dEnd;
                        }
                    }

                    break;
                case VectorVariableAttributes.VectorDataType.UINT_TYPE:
                    {
                        OutBuffer = new uint[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<uint>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (uint)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((uint[])OutBuffer)[i] = (uint)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }
                    break;
                case VectorVariableAttributes.VectorDataType.FLOAT_TYPE:
                    {
                        OutBuffer = new float[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<float>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, (float)dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((float[])OutBuffer)[i] = (float)((double)dOut);
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }

                    break;
                case VectorVariableAttributes.VectorDataType.DOUBLE_TYPE:
                    {
                        OutBuffer = new double[nResample];
                        for (int i = 0; i < nResample; i++)
                        {
                            object dOut = null;
                            dEnd = dStart + deltaX;
                            retVal = ComputeScalar<double>(nBins, binArray, dStart, dEnd, AdiGenVectorInterpolationType.AZI_WEIGHTED_AVG, pBitArray, dOutVal, ref dOut);
                            if (retVal)
                            {
                                ((double[])OutBuffer)[i] = (double)dOut;
                                pOutBitArray[i] = true; 
                            }
                            else
                            {
                                pOutBitArray[i] = false; 
                            }
                            dStart = dEnd;
                        }
                    }

                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Averages the bins covered by [dStart, dEnd]. Bin i spans m_dXStart + i*deltaX to
        /// m_dXStart + (i+1)*deltaX. The first and last covered bins count by the fraction covered,
        /// and the bins between them count fully. Bins whose bit is cleared in pBitArray are left
        /// out of both the sum and the weight; a null pBitArray counts every bin. The type argument
        /// only fixes T. Returns false, leaving OutValue untouched, when the bounds are rejected or
        /// no weight remains.
        /// </summary>
        private bool ComputeScalar<T>(int nBins, object binArray, double dStart, double dEnd, AdiGenVectorInterpolationType adiGenVectorInterpolationType, BitField pBitArray, T type, ref object OutValue)
        {
            //Return flag//
            bool Retval = false;
            if (binArray == null)
                return Retval;
            //  For weighted avg//
            if (adiGenVectorInterpolationType == AdiGenVectorInterpolationType.WEIGHTED_AVG)
            {
                //  Invalid bounds//
                if (dStart < 0 || dEnd < 0)
                    return Retval;
                if (dStart >= dEnd)
                    return Retval;
            }
            int nIndexBegin = 0;
            int nIndexEnd = 0;
            double dWeightBegin = 1.0f;
            double dWeightEnd = 1.0f;
            // The vector's own X range must be non-negative and increasing for any scalar to be
            // computed.
            if (m_dXStart < 0 || m_dXEnd < 0)
                return Retval;
            if (m_dXStart >= m_dXEnd)
                return Retval;
            //  If the end is more than vector's end,assign vector's end to end//                        
            if (dEnd > m_dXEnd)
                dEnd = m_dXEnd;
            //  If the begin is more than the vector's end , assign vector's end to begin// 
            if (dStart > m_dXEnd)
                dStart = m_dXEnd;
            //  If the begin and end values are equal,assign vector's begin and end to begin and end repectively//
            if (dStart == dEnd)
            {
                // An empty range is widened to the whole vector, including one whose ends were
                // both clamped onto m_dXEnd.
                dStart = m_dXStart;
                dEnd = m_dXEnd;
            }
            //	Calculate the begin and end indices of the bits		//
            //  If the stat is equal to the vector's end value,make the start equal to vector's start value required for computing the deltX//
            if (dStart == m_dXEnd)
                dStart = m_dXStart;
            //  If the end is equal to vector's begin value,make the end equal to vector's end value required for computing the deltX//
            if (dEnd == m_dXStart)
                dEnd = m_dXEnd;
            // By this point a start on m_dXEnd has been moved to m_dXStart and an end on m_dXStart
            // to m_dXEnd. Negative positions count back from m_dXEnd: over 0 to 360, -30 becomes
            // 330. Only AZI_WEIGHTED_AVG reaches here with a negative value, and a value still
            // negative after the shift is rejected.
            if (dStart < 0)
            {
                dStart = m_dXEnd + dStart;
                if (dStart < 0)
                    return Retval;
            }
            if (dEnd < 0)
            {
                dEnd = m_dXEnd + dEnd;
                if (dEnd < 0)
                    return Retval;
            }
            //  Calculate the detlaX for the entire vector that is VectorEnd - VectorStart / Number of bits in the Vector//
            double deltaX = (m_dXEnd - m_dXStart) / nBins;
            // The bin width above is the vector's span divided by nBins: 0 to 360 with 32 bins
            // gives 11.25.
            bool bIndexFound = false;
            //  Calculate the begin index by comparing the vector start and end values to the start and end values of the vector//
            //  if the dStart is greater than the vector start + the delta and dStart is less than the vector start + (delta + newDelta)
            //  then begin the the index// if the end index intersects the begin index equal to zero// if end index is equal to vector start + delta
            //  then begin index is advanced to point to the next bit// i.e nIndexBegin++ as this value is used to compute the weight which is
            //  numerator deltaX - partialDelta (proportion) 
            for (int i = 0; i < nBins; i++)
            {
                // Bin edges are shared by neighbours. A start lying exactly on a bin's upper edge
                // moves to the next bin, so that bin is not included with zero weight.
                if (dStart >= (i * deltaX + m_dXStart) && (dStart) <= ((i + 1) * deltaX + m_dXStart))
                {
                    nIndexBegin = i;
                    if (dStart == (i + 1) * deltaX + m_dXStart)
                        nIndexBegin++;
                    bIndexFound = true;
                    break;
                }
            }
            // A position below m_dXStart matches no bin and yields false.
            if (!bIndexFound)
                return false;
            //  Calculate the end index by comparing the vector start and end values to the start and end values of the vector//
            //  if the dEnd is greater than the vector start + the delta and dEnd is less than the vector start + (delta + newDelta)
            //  then begin the the index// if the end index intersects the begin index equal to zero// if end index is equal to vector start + delta
            //  then begin index is advanced to point to the next bit// i.e nIndexBegin++ as this value is used to compute the weight which is
            //  numerator deltaX - partialDelta (proportion)//
            bIndexFound = false;
            for (int i = 0; i < nBins; i++)
            {
                // An end exactly on a shared edge takes the lower bin, which then gets weight 1.
                if (dEnd >= (i * deltaX + m_dXStart) && dEnd <= ((i + 1) * deltaX + m_dXStart))
                {
                    nIndexEnd = i;
                    bIndexFound = true;
                    break;
                }
            }
            if (!bIndexFound)
                return false;
            //  If the begin index and end index computed do not fall in the range of the bit values , return from the call//
            if (nIndexBegin < 0 || nIndexEnd > nBins)
                return false;
            //  compute the nIndex delta//
            if (nIndexBegin != nIndexEnd)
            {
                double partialDeltaBegin = nIndexBegin * deltaX + m_dXStart;
                double newDeltaGap = partialDeltaBegin + deltaX;
                // For lagging edge 179.9999 to 180.0000   
                if (dStart == newDeltaGap)
                {
                    dWeightBegin = 1;
                }
                else
                {
                    //  Initialize dWeightBegin to newdelta - partialDelta //
                    dWeightBegin = ((newDeltaGap) - dStart) / ((newDeltaGap) - partialDeltaBegin);
                }
                double partialDeltaEnd = nIndexEnd * deltaX + m_dXStart;
                double newDeltaGapEnd = partialDeltaEnd + deltaX;
                //  Initialize dWeightEnd to endIndex - partialDeltaEnd//
                dWeightEnd = ((dEnd - partialDeltaEnd) / (newDeltaGapEnd - partialDeltaEnd));
            }
            else
            {
                // calculate the detal between start and end//
                double partialDelta = (nIndexBegin) * deltaX + m_dXStart;
                double deltaStart = partialDelta + deltaX;
                // compute the dWeight Begin = deltaStart = dEnd / deltStart - partialDelta//
                dWeightBegin = ((dEnd - dStart) / ((deltaStart) - (partialDelta)));
                dWeightEnd = 0;
            }

            // binArray must be a T[] holding at least nBins elements, and pBitArray, if given,
            // must cover the same indices. An array of another element type throws
            // InvalidCastException.
            double sumValues = 0.0;
            double weight = 0.0;
            //  If the begin index is greater than end index , we assume that we need to turn on previous bit of begin index and next bit of end index (explained in detail below)
            //  we compute the values , continuing to the end of the bin array , from the selected start index till the end of the bins and compute 
            //  sum of all these values along with weights calculated. We then turn on the end index bit, advance the index and then continue adding the value from zero till the end index value whose bits are set
            //  in the bit array(valid array) , if the bit is not set dont add it.
            //  We continue this till all the indices from start to end are accumulated.
            //  This is explained as 
            //  (31 + 0) *.5 + (1) * 1 + ( 2)  = .5(start bit) + .33 (begin bit) + .66 (begin - 1 kind of back off bit which shares the weight after the 
            //  begin index bit) (This is required for SA to DA conversions)
            //  Now that the bin range has been captured we validate if we have double shot for each bit say at 180 degree azimuth if both the resistivity
            //  scope and the doppler scope have been updated, we invert the doppler scope which is negative and add the 2 values , so at any given azimuth
            //  we get the correct value. 
            //  indices = .5(start index weightage) + .33(begin index weight) + .66(begin - 1 index weight) + 
            //  the end index:
            //  indices = 1 * (1) + 2 * (1) + .5 (last point weight) = 3.5
            //  if the bit index when validating is not set , we subtract one and then do not add the weight.
            //  So sum of all the values  = .5 * value1 + value2 * (1.0f) + value3 * (1.0f)
            //  Weight Computation : Begin weight = nIndexEnd( will be the vector Start value == m_dXStart in all cases) - dEnd(Weight is proportion from X(StartValue)
            //  is to X(end value) as the input end azimuth is to the vector start value) - x/ y = a /b , x = m_dXStart , y = m_dXEnd - m_KX
            //  a = input end - m_dXStart , b = input end + partialDelta(2nd position) - m_dXStart
            if (nIndexBegin > nIndexEnd)
            {
                // Wrap-around case. It is reached only when dStart lies after dEnd, which
                // WEIGHTED_AVG already rejects. The range runs from nIndexBegin to the last bin,
                // then from bin 0 to nIndexEnd. Example: 12 bins over 0 to 360, dStart 345, dEnd
                // 15 gives bin 11 weight 0.5 and bin 0 weight 0.5, so the result is (0.5*v11 +
                // 0.5*v0) / 1.
                for (int i = nIndexBegin; i < nBins; i++)
                {
                    if (i == nIndexBegin)
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + dWeightBegin * (Convert.ToDouble(((T[])binArray)[i]));
                        if (pBitArray == null)
                        {
                            weight = weight + dWeightBegin;
                        }
                        else if (pBitArray[i]) {  
                            weight = weight + dWeightBegin;
                        }
                    }
                    else
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + ((Convert.ToDouble(((T[])binArray)[i])));
                        if (pBitArray == null)
                        {
                            weight = weight + 1.0f;
                        }
                        else if (pBitArray[i]) {
                            weight = weight + 1.0f;
                        }
                    }
                }
                for (int i = 0; i <= nIndexEnd; i++)
                {
                    if (i == nIndexEnd)
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + dWeightEnd * (Convert.ToDouble(((T[])binArray)[i]));
                        if (pBitArray == null)
                        {
                            weight = weight + dWeightEnd;
                        }
                        else if (pBitArray[i]) {
                            weight = weight + dWeightEnd;
                        }
                    }
                    else
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + ((Convert.ToDouble(((T[])binArray)[i])));
                        if (pBitArray == null)
                        {
                            weight = weight + 1.0f;
                        }
                        else if (pBitArray[i]) {
                            weight = weight + 1.0f;
                        }
                    }
                }
            }
            else
            {
                for (int i = nIndexBegin; i <= nIndexEnd; i++)
                {
                    if (i == nIndexBegin)
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + dWeightBegin * (Convert.ToDouble(((T[])binArray)[i]));
                        if (pBitArray == null)
                        {
                            weight = weight + dWeightBegin;
                        }
                        else if (pBitArray[i]) {
                            weight = weight + dWeightBegin;
                        }
                    }
                    else if (i == nIndexEnd)
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + dWeightEnd * (Convert.ToDouble(((T[])binArray)[i]));
                        if (pBitArray == null)
                        {
                            weight = weight + dWeightEnd;
                        }
                        else if (pBitArray[i]) {
                            weight = weight + dWeightEnd;
                        }
                    }
                    else
                    {
                        if (pBitArray == null || pBitArray[i])
                            sumValues = sumValues + ((Convert.ToDouble(((T[])binArray)[i])));
                        if (pBitArray == null)
                        {
                            weight = weight + 1.0f;
                        }
                        else if (pBitArray[i])
                        {
                            weight = weight + 1.0f;
                        }
                    }
                }
            }
            // Every covered bin had its bit cleared, so there is nothing to average.
            if (weight == 0)
                return false;
            // OutValue is always a boxed double, which is why callers unbox it with (double)
            // before narrowing.
            OutValue = 0.0;
            sumValues = sumValues / weight;
            OutValue = sumValues;
            return true;
        }

        /// <summary>
        /// Returns the vector's data with nBinMax elements, resampling when the element count
        /// differs. When the count already matches, arrData and the vector's own BitFields are
        /// returned as they are, not copied. T must match the element type ResampleElements creates
        /// for the vector's YAxisDataType, or the cast throws. The resampling result flag is not
        /// checked.
        /// </summary>
        private T[] CalculateBinData<T>(VectorData vectorData, int nBinMax,object arrData , ref BitField outBitfield)
        {
            object outData = null;
            if (vectorData.NumberOfElements != nBinMax)
            {
                // The resampler uses the vector's own X range, not this instance's.
                GeneralVectorUtil vectorUtil = new GeneralVectorUtil(vectorData.Attributes.YAxisDataType,vectorData.Attributes.XAxisStart, vectorData.Attributes.XAxisEnd);
                vectorUtil.ResampleElements(vectorData.NumberOfElements,arrData,vectorData.BitFields,nBinMax,ref outData,ref outBitfield);
                    
                return (T[])outData;
            }
            else
            {
                outBitfield = vectorData.BitFields;	
                return (T[])arrData;
            }
        }
    }
}
