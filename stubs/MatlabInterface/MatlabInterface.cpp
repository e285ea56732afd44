// Stands in for MatlabInterface.dll, the native bridge through which the Matlab calculation
// (QUATETRA.Calculations.Standard CMatlab) runs a MATLAB-compiled function: SetupMatlab names the
// function and the sizes of its inputs and outputs, SetMatlabInput hands over one input of the
// current cycle, GetMatlabValues runs the function on the inputs set and writes its outputs,
// GetMatlabError gives the message of the last call that failed (each call returns 0 on success).
// No MATLAB runtime is here: the function run is a plain one that computes its outputs from the
// inputs it is given. Output k is a statistic of input (k mod inputs): the maximum for the first
// round of outputs over the inputs, the minimum for the second, the mean for the third, and so on.
#include <cstring>
#include <string>
#include <vector>

namespace
{
	const int MAX_INPUTS = 5;
	const int MAX_OUTPUTS = 32;

	std::string g_strError;
	bool g_bSetUp = false;
	int g_iNumOutputs = 0;
	std::vector<int> g_aiValsPerInput;
	std::vector<std::vector<float> > g_aafInputs;
	std::vector<bool> g_abInputSet;

	int Fail(const std::string &strMessage)
	{
		g_strError = strMessage;
		return 1;
	}
}

extern "C"
{
	int SetupMatlab(const char *p_szClassName, const char *p_szInterfaceName, int iNumInputs, int iNumOutputs,
		const int *piValsPerInput)
	{
		g_bSetUp = false;
		if (p_szClassName == NULL || *p_szClassName == '\0')
			return Fail("No Matlab class name given.");
		if (p_szInterfaceName == NULL || *p_szInterfaceName == '\0')
			return Fail("No Matlab function name given.");
		if (iNumInputs < 1 || iNumInputs > MAX_INPUTS)
			return Fail("Matlab function " + std::string(p_szInterfaceName) + ": number of inputs must be 1 to 5.");
		if (iNumOutputs < 1 || iNumOutputs > MAX_OUTPUTS)
			return Fail("Matlab function " + std::string(p_szInterfaceName) + ": number of outputs must be 1 to 32.");
		for (int i = 0; i < iNumInputs; i++)
			if (piValsPerInput[i] < 1)
				return Fail("Matlab function " + std::string(p_szInterfaceName) + ": input " + std::to_string(i + 1) + " has no values.");

		g_aiValsPerInput.assign(piValsPerInput, piValsPerInput + iNumInputs);
		g_aafInputs.assign(iNumInputs, std::vector<float>());
		g_abInputSet.assign(iNumInputs, false);
		g_iNumOutputs = iNumOutputs;
		g_bSetUp = true;
		return 0;
	}

	int SetMatlabInput(int iInput, int iNumVals, const float *pInputVals)
	{
		if (!g_bSetUp)
			return Fail("Matlab is not set up.");
		if (iInput < 0 || iInput >= (int)g_aiValsPerInput.size())
			return Fail("Matlab input " + std::to_string(iInput + 1) + " does not exist.");
		if (iNumVals != g_aiValsPerInput[iInput])
			return Fail("Matlab input " + std::to_string(iInput + 1) + " takes " + std::to_string(g_aiValsPerInput[iInput])
				+ " values, " + std::to_string(iNumVals) + " given.");
		g_aafInputs[iInput].assign(pInputVals, pInputVals + iNumVals);
		g_abInputSet[iInput] = true;
		return 0;
	}

	int GetMatlabValues(float *pValues)
	{
		if (!g_bSetUp)
			return Fail("Matlab is not set up.");
		int iNumInputs = (int)g_aafInputs.size();
		for (int i = 0; i < iNumInputs; i++)
			if (!g_abInputSet[i])
				return Fail("Matlab input " + std::to_string(i + 1) + " is not set.");

		for (int k = 0; k < g_iNumOutputs; k++)
		{
			const std::vector<float> &afInput = g_aafInputs[k % iNumInputs];
			int iStatistic = (k / iNumInputs) % 3;
			double dResult = afInput[0];
			double dSum = 0;
			for (size_t j = 0; j < afInput.size(); j++)
			{
				if (iStatistic == 0 && afInput[j] > dResult)
					dResult = afInput[j];
				else if (iStatistic == 1 && afInput[j] < dResult)
					dResult = afInput[j];
				dSum += afInput[j];
			}
			pValues[k] = (float)(iStatistic == 2 ? dSum / afInput.size() : dResult);
		}

		// Each run takes the inputs of one cycle: the next run needs them set again.
		g_abInputSet.assign(iNumInputs, false);
		return 0;
	}

	const char *GetMatlabError()
	{
		return g_strError.c_str();
	}
}
