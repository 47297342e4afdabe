/*
 * Defines the operation message and the abstract receiver of operations; SendOperation passes each
 * message straight to MainModel.Ins.ReceiveOpertion.
 */
using UnityEngine;

namespace CSharpProject
{
  public  class OperationMsg
    {
        public OpertionType operaType;
        public OperationState result;
    }

    public abstract class DataBaseMgr
    {
        public abstract void ReceiveOpertion(OperationMsg operation);
    }


    public static class GameDataMgr 
    {
        private static DataBaseMgr curDataMgr;

        public static void Init()
        {
        }

        public static void SendOperation(OperationMsg operation)
        {
            MainModel.Ins.ReceiveOpertion(operation);
        }
    }
}
