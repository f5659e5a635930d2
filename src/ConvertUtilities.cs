using System;

namespace Quabetro.INSITE.INSITEUtilities
{
    /// <summary>
    /// General Convert utility class for caller programs to convert data type as required.
    /// </summary>
    public class ConvertUtilities
    {
        /// <summary>
        /// The protected constructor keeps callers on the static members while still allowing
        /// subclasses.
        /// </summary>
        protected ConvertUtilities() { }
        /// <summary>
        /// Convert an array of Data Objects into a float array. 
        /// Input parameters: (object) dataValues - an array of values returned either as float[] or double[] from a Surface or Log Reader selectPoints method.
        /// Output parameters: (float[]) The converted float array. Returns a null if the dataValues parameter is null or not an array or of type double or float.
        /// Returned out parameters: None.
        /// </summary>
        public static float[] ConvertToFloatArray(object dataValues)
        {
            float[] returnArr = null;
            // A null, a non-array, or an array of any element type not matched below (for example
            // Int64 or Byte) leaves the result null.
            if (dataValues != null && dataValues.GetType().IsArray)
            {
                //Get an array of objects.
                //This could be a float or double array.
                if (dataValues.GetType().GetElementType().Name == "Int32")
                {
                    // Int32 magnitudes above 16777216 round to the nearest float, so 16777217
                    // becomes 16777216.
                    returnArr = new float[((Int32[])dataValues).Length];
                    for(int i=0; i<((Int32[])dataValues).Length;i++)
                    {
                        returnArr[i] = ((Int32[])dataValues)[i];
                    }
                }
                if (dataValues.GetType().GetElementType().Name == "Double") 
                {
                    returnArr = new float[((double[])dataValues).Length];
                    for (int i = 0; i < ((double[])dataValues).Length; i++)
                    {
                        // Doubles beyond float range become infinity; all others round to the
                        // nearest float.
                        returnArr[i] = (float)((double[])dataValues)[i];
                    }
                }
                if (dataValues.GetType().GetElementType().Name == "UInt32")
                {
                    returnArr = new float[((uint[])dataValues).Length];
                    for (int i = 0; i < ((uint[])dataValues).Length; i++)
                    {
                        returnArr[i] = ((uint[])dataValues)[i];
                    }
                }
                if (dataValues.GetType().GetElementType().Name == "Single")
                {
                    // Float arrays are returned as the same instance, so later writes through the
                    // result change the caller's input.
                    returnArr = (float[])dataValues;
                }
                if (dataValues.GetType().GetElementType().Name == "Int16")
                {
                    returnArr = new float[((Int16[])dataValues).Length];
                    for (int i = 0; i < ((Int16[])dataValues).Length; i++)
                    {
                        returnArr[i] = ((Int16[])dataValues)[i];
                    }
                }
                if (dataValues.GetType().GetElementType().Name == "UInt16")
                {
                    returnArr = new float[((UInt16[])dataValues).Length];
                    for (int i = 0; i < ((UInt16[])dataValues).Length; i++)
                    {
                        returnArr[i] = ((UInt16[])dataValues)[i];
                    }
                }
            }
            return returnArr;
        }
    }
}
