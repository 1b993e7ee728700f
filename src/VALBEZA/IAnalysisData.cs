/*
 * Declares a single method for parsing a raw byte array.
 */
using UnityEngine;

namespace VALBEZA
{
    public interface IAnalysisData//解析数据 接口
    {
        void AnalySisData(byte[] data);
    }
}
