/*
 * Holds the state of a game run and sets up each checkpoint. StartGame loads the saved checkpoint
 * on the first start, or advances and saves it on later starts. It then sets the click and error
 * allowances and draws that many distinct entries from GameConfig.
 */
using System.Collections.Generic;

namespace CSharpProject
{
    public class TrunCardOp : OperationMsg
    {
        public int SelectType;
        public int Index;
        public int LastIndex;

        public override string ToString()
        {
            return string.Format("SelectType : {0} , Index : {1} , LastIndex : {2} , result : {3}", SelectType, Index, LastIndex, result);
        }
    }

    public class MainData
    {
        public int CurCheckpoint;
        public List<MoviceConfig> CurMoviceConfigs;
        public int CanErrorCount;
        public int AllClickCount;
        public int LastSelectType;
        public int LastIndex;
    }

    public class SmallDataMgr : DataBaseMgr
    {
        public MainData data;
        public int StartCount = 3;

        public override void ReceiveOpertion(OperationMsg operation)
        {
            var op = operation as TrunCardOp;
            // The TrunCard case does nothing; only StartGame changes data.
            switch (op.operaType)
            {
                case OpertionType.StartGame:
                    StartGame();
                    break;
                case OpertionType.TrunCard:
                    break;
            }
        }

        public void StartGame()
        {
            int checkpoint = 1;
            // The first start reads the saved checkpoint, default 1.
            if (data == null)
            {
                data = new MainData();
                string saved = LuaFramework.Util.LoadStrInLocal("PlayerCheckpoint", "1");
                int.TryParse(saved, out checkpoint);
                data.CurCheckpoint = checkpoint;
            }
            else
            {
                // Data moves on to the next checkpoint, and that one is saved.
                checkpoint = ++data.CurCheckpoint;
                LuaFramework.Util.SaveStrInLocal("PlayerCheckpoint", checkpoint.ToString());
            }
            // Both allowances equal checkpoint + StartCount - 1; e.g. checkpoint 1 with StartCount
            // 3 gives 3, and checkpoint 4 gives 6.
            data.AllClickCount = data.CurCheckpoint + StartCount - 1;
            data.CanErrorCount = data.AllClickCount;
            // GetConfig returns an empty list when this exceeds the loaded entries.
            data.CurMoviceConfigs = GameConfig.GetConfig(data.AllClickCount);
            data.LastSelectType = 0;
        }
    }
}
