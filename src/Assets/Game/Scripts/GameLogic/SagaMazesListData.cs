/*
 * ScriptableObject asset holding an ordered list of saga maze entries.
 */
using UnityEngine;

public class SagaMazesListData : ScriptableObject
{
    public SagaMazeEntity[] m_arrSagaMazeEntityList;

    public SagaMazesListData ()
    {
    }
}
