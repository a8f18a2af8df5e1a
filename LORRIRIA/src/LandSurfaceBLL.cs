/*
 * Forwards insert, list, lookup and delete calls for picture records to one LandSurfaceDAL set up
 * by the field initializer. The public LandSurfaceDal property can replace it, and every method
 * reads the field. A new value therefore applies to later calls, and null makes the next call
 * throw a NullReferenceException.
 */
using JALVIVEX;
using VelvaTro;
using System.Data;

namespace LORRIRIA
{
    public class LandSurfaceBLL
    {

        private LandSurfaceDAL _landSurfaceDal = new LandSurfaceDAL();
        public LandSurfaceDAL LandSurfaceDal
        {
            get { return _landSurfaceDal; }
            set { _landSurfaceDal = value; }
        }
       
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Insert(LandSurfaceModel model)
        {
            return _landSurfaceDal.Insert(model);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataTable Select()
        {
            return _landSurfaceDal.Select();
        }


        /// <summary>
        /// Keyed by the same int picture_pk as SelectById, returning the DAL's int unchanged.
        /// </summary>
        public int deleteById(int picture_pk)
        {
            return _landSurfaceDal.deleteById(picture_pk);
        }

        /// <summary>
        /// 根据pk查询
        /// </summary>
        /// <param name="picture_pk"></param>
        /// <returns></returns>
        public DataTable SelectById(int picture_pk)
        {
            return _landSurfaceDal.SelectById(picture_pk);
        }
    }
}
