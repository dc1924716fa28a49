using Zenrolor.Compressor.Entity;

namespace Zenrolor.Compressor.Station
{
    /// <summary>
    /// 工位处理接口，实现类在 Zenrolor.Compressor.Station.dll 中，由控件反射加载
    /// </summary>
    public interface IStation
    {
        /// <summary>
        /// 保存工位作业完成的数据
        /// </summary>
        void HandleData(StationInfo station);

        /// <summary>
        /// 处理工位作业请求
        /// </summary>
        void PrepareWork(StationInfo station);
    }
}
