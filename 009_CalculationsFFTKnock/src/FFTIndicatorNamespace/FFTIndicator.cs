/*
 * Keeps a rolling percentage of how many of the last iMaxLoc values exceeded a threshold, storing
 * one 0/1 flag per value in a ring buffer. The caller holds the buffer, the count, the position
 * and the wrap flag between calls.
 */
namespace FFTIndicatorNamespace
{
	public static class FFTIndicator
	{
		/// <summary>
		/// pwData needs at least iMaxLoc elements, iMaxLoc must be positive, and iLoc must start
		/// between 0 and iMaxLoc - 1.
		/// </summary>
		public static float Calculate(ref int[] pwData, float fNewValue, float fThreshold, ref float fSum, ref int iLoc, int iMaxLoc, ref bool bWrap)
		{	
			float		retVal = 0.0f;

			// only affects sum if wrapped around and value at element is 1
			if(true == bWrap && 1 == pwData[iLoc])
			{	fSum--;	}

			// Example with iMaxLoc 4: values above, above, below give 100, 100 and 66.7. A fourth
			// value above wraps the buffer and gives 75. A fifth value below first removes the
			// oldest 1 and gives 50.
			if(fNewValue > fThreshold) 
			{	
				pwData[iLoc] = 1;	
				fSum++;	
			}	
			else	
			{	pwData[iLoc] = 0;	}

			iLoc++;

			if(iLoc >= iMaxLoc) 
			{	
				iLoc = 0;
				bWrap = true;
			}

			float fSize;

			if(true == bWrap)
			{	
				fSize	= 1.0f / iMaxLoc;
				retVal	= 100.0f * fSum * fSize;
			}	
			else
			{	
				fSize	= 1.0f / iLoc;
				retVal	= 100.0f * fSum * fSize;
			}

			return retVal;
		}
	}
}
