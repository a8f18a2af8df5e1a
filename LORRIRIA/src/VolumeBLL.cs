using JALVIVEX;
using System.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Wraps VolumeDAL for storage-space usage queries; dates and locations are passed as strings
    /// with no parsing, so their format must match what the DAL expects.
    /// </summary>
    public class VolumeBLL
    {
        private VolumeDAL _volumdal;
        /// <summary>
        /// 构造方法
        /// </summary>
        public VolumeBLL()
        {
            _volumdal = new VolumeDAL();
        }
        /// <summary>
        /// 根据入库日期查询入库信息
        /// </summary>
        /// <param name="location">打开界面的位置</param>
        /// <param name="mydate">当前日期</param>
        /// <returns>入库信息集合</returns>
        public DataTable selectinstock(string location,string mydate,string txt_kuweihao)
        {
            return _volumdal.selectinstock(location, mydate,txt_kuweihao);
        }
        /// <summary>
        /// 根据出库日期查询出库信息
        /// </summary>
        /// <param name="location">打开界面的位置</param>
        /// <param name="mydate">当前日期</param>
        /// <returns>出库信息集合</returns>
        public DataTable selectoutstock(string location, string mydate)
        {
            return _volumdal.selectoutstock(location, mydate);
        }
        /// <summary>
        /// 出库日期/库位查询库存实时信息
        /// </summary>
        /// <param name="location">库位</param>
        /// <param name="mydate">出库日期</param>
        /// <returns></returns>
        public DataTable selectoutstockByloaction(string location, string mydate)
        {
            return _volumdal.selectoutstockByloaction(location, mydate);
        }
        /// <summary>
        /// 入库日期/库位查询移库入库信息
        /// </summary>
        /// <param name="location"></param>
        /// <param name="mydate"></param>
        /// <returns></returns>
        public DataTable selectMoveByloactionIn(string location, string mydate)
        {
            return _volumdal.selectMoveByloactionIn(location, mydate);
        }
        /// <summary>
        /// 出库日期/库位查询移库出库信息
        /// </summary>
        /// <param name="loaction"></param>
        /// <param name="mydate"></param>
        /// <returns></returns>
        public DataTable selectMoveByloactionOut(string loaction, string mydate)
        {
            return _volumdal.selectMoveByloactionOut(loaction, mydate);
        }
        /// <summary>
        /// 根据库位查询已使用的库位面积
        /// </summary>
        /// <param name="storage_id"></param>
        /// <returns></returns>
        public int selectStrorageVolume(string storage_id, string volume_date)
        {
            return _volumdal.selectStrorageVolume(storage_id, volume_date);
        }
        /// <summary>
        /// 根据库区查询已使用的库区面积
        /// </summary>
        /// <param name="storage_area"></param>
        /// <returns></returns>
        public int selectStrorageVolumeArea(string storage_area, string volume_date)
        {
            return _volumdal.selectStrorageVolumeArea(storage_area, volume_date);
        }
        /// <summary>
        /// 根据库区查询已使用的库位数量
        /// </summary>
        /// <param name="storage_area"></param>
        /// <returns></returns>
        public int selectStrorageVolumeAreacount(string storage_area, string volume_date, string volume_state)
        {
            return _volumdal.selectStrorageVolumeAreacount(storage_area, volume_date, volume_state);
        }
        /// <summary>
        /// Filters on date alone, with no area or state, unlike the count methods around it.
        /// </summary>
        public int selectStrorageVolumelocatiocount(string volume_date)
        {
            return _volumdal.selectStrorageVolumelocatiocount(volume_date);
        }
        /// <summary>
        /// 根据日期和状态查询已使用的库位数量
        /// </summary>
        /// <param name="volume_date"></param>
        /// <param name="volume_state"></param>
        /// <returns></returns>
        public int selectStrorageVolumeStatecount(string volume_date, string volume_state)
        {
            return _volumdal.selectStrorageVolumeStatecount(volume_date, volume_state);
        }
    }
}
