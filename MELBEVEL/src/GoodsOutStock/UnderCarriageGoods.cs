/*
 * Shows the goods lines of one outbound order in a paged grid, lets the user set an out-stock
 * strategy and a loading method per line through floating combo boxes, and on save rebuilds that
 * order's strategy records before saving the grid's table. The caller must fill the static fields
 * (customer name, order number, staff name, date, state) before showing the form, because Load and
 * redirectLoad read them. Load fills the goods list and calls redirectLoad, which binds the first
 * page. Save, delete and the location window all end in redirectLoad. Closing the form marks the
 * order complete when every line's shipped count equals its ordered count.
 */
using LORRIRIA;
using JALVIVEX;
using VelvaTro;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MELBEVEL.GoodsOutStock
{
    public partial class UnderCarriageGoods : Form
    {
        #region 变量
        /// <summary>
        /// Holds the negated point where the mouse was pressed inside panel7. MouseMove adds it to
        /// the cursor's screen position so the borderless form moves with the cursor.
        /// </summary>
        Point mouseOffset;
        OutStockGoodsBLL _osbll = new OutStockGoodsBLL();//出库单
        /// <summary>
        /// These static fields are shared by every instance of this form and must be set before the
        /// form loads.
        /// </summary>
        public static string user;
        public static string costomerName;
        public static string outStockNumber;
        public static string mysbeizhu;
        public static string staffName;
        public static string createFormdate;
        public static string outstate;
        bool isMouseDown = false;
        #endregion

        #region 分页
        /// <summary>
        /// Stays zero until redirectLoad sets it to 100. ShowDGV divides by it, so ShowDGV must not
        /// run before that assignment.
        /// </summary>
        int pagesize;//页大小
        int pagecount;//总页数  
        int datacount;//总数据量  
        int pageindex = 1;
        #endregion
        /// <summary>
        /// Row index remembered when the location window opens, used to reselect and scroll to that
        /// row after the reload.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Rdio_click leaves at most one of these four nonzero, holding 1, 2, 3 or 4 for the
        /// matching radio button. DefaultValuesNeeded reads them to fill a new row.
        /// </summary>
        private int strategy1 = 0;
        private int strategy2 = 0;
        private int strategy3 = 0;
        private int strategy4 = 0;
        private OutStockGoodsModel model;
        /// <summary>
        /// Filter passed to osgbll for counting and paging. redirectLoad sets its Fk_outstock_pk to
        /// the current order number.
        /// </summary>
        public OutStockGoodsModel Model
        {
            get { return model; }
            set { model = value; }
        }

        OutStockFormsBLL osfbll;
        CustomerBLL _customerbll = new CustomerBLL();//客户
        GoodsBLL _goodsbll = new GoodsBLL();//货物信息
        StockBLL _stockBll = new StockBLL();//入库
        OutstrategyBLL _outstrategyBll = new OutstrategyBLL();
        /// <summary>
        /// One instance reused for every strategy record written in a save. The manual branch
        /// replaces it, and the other branches overwrite its fields before each Insert.
        /// </summary>
        OutstrategyModel stmodel = new OutstrategyModel();
        OutStockFormsBLL _osfbll = new OutStockFormsBLL();
        /// <summary>
        /// osgbll counts, pages and saves the grid. _osbll runs the first-in-first-out and
        /// last-in-first-out stock queries. _osfbll marks the order complete on close.
        /// </summary>
        OutStockGoodsBLL osgbll;
        public UnderCarriageGoods()
        {
            this.model = new OutStockGoodsModel();
            this.osgbll = new OutStockGoodsBLL();
            this.osfbll = new OutStockFormsBLL();
            // InitializeComponent must run first because it creates the combo boxes that the
            // following lines fill and re-parent.
            InitializeComponent();
            InitComboBoxValues();
            // Making the hidden combo boxes children of the grid lets CellEnter place them over a
            // cell using the grid's own cell coordinates.
            dgv_outStockGood.Controls.Add(cbb_strategy);
            dgv_outStockGood.Controls.Add(cbb_goods);
            dgv_outStockGood.Controls.Add(cbb_outstockway);
            dgv_outStockGood.CellEnter += new DataGridViewCellEventHandler(dgv_outStockGood_CellEnter);
            dgv_outStockGood.CellLeave += new DataGridViewCellEventHandler(dgv_outStockGood_CellLeave);
        }
        //策略的下拉列表的值
        private void InitComboBoxValues()
        {
            // These texts must match the exact strings compared in btn_outSocksave_Click. A
            // strategy typed differently matches no branch and gets no strategy record.
            cbb_strategy.Items.AddRange(new object[] { "人工选择", "先进先出", "后进先出", "按月" });
            cbb_strategy.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbb_strategy.AutoCompleteSource = AutoCompleteSource.ListItems;
            cbb_outstockway.Items.AddRange(new object[] { "无", "人力", "叉车", "叉车加人力" });
            cbb_outstockway.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbb_outstockway.AutoCompleteSource = AutoCompleteSource.ListItems;
        }

        #region 分页

        private void btn_firstpage_Click(object sender, EventArgs e)
        {
            pageindex = 1;
            ShowDGV(dgv_outStockGood, osgbll.Select(model, pageindex, pagesize));
        }

        private void btn_prepage_Click(object sender, EventArgs e)
        {
            // On the first page pageindex stays 1 and page 1 is reloaded.
            if (pageindex > 1)
            {
                pageindex--;
            }
            else
            {
                this.Enabled = true;
            }
            ShowDGV(dgv_outStockGood, osgbll.Select(model, pageindex, pagesize));
        }

        private void btn_nextpage_Click(object sender, EventArgs e)
        {
            // pagecount comes from the last ShowDGV call, so paging forward stops at the page
            // count computed then.
            if (pageindex < pagecount)
            {
                pageindex++;
            }
            else
            {
                this.Enabled = true;
            }
            ShowDGV(dgv_outStockGood,osgbll.Select(model, pageindex, pagesize));
        }

        private void btn_lastpage_Click(object sender, EventArgs e)
        {
            pageindex = pagecount;
            ShowDGV(dgv_outStockGood, osgbll.Select(model, pageindex, pagesize));
        }
        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UnderCarriageGoods_Load(object sender, EventArgs e)
        {
            // When the order's state equals the completed text, the save button is hidden, so its
            // strategy records cannot be rebuilt from this form.
            if (outstate == "已完成")
            {
                this.btn_outSocksave.Visible = false;
            }
            this.cbb_goods.Visible = false;
            // The customer number is looked up by name, and that customer's goods numbers fill
            // cbb_goods. The combo box is kept hidden.
            string cusnumber = _customerbll.SelectCustomerNumberByName(costomerName);
            List<string> list = _goodsbll.SelectGoodsNumberByCusNumber(cusnumber);
            this.cbb_goods.Items.AddRange(list.ToArray());
            this.cbb_goods.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.cbb_goods.AutoCompleteSource = AutoCompleteSource.ListItems;
            redirectLoad();
        }

        public void ShowDGV(DataGridView dgv, DataTable dt)
        {
            // datacount is fetched only while it is zero. redirectLoad refreshes it before each
            // call, so a reload picks up added or deleted lines.
            if (datacount == 0)
            {
                datacount = osgbll.GetDatacount(model);
            }
            // Page count rounds up. For example, 250 lines at 100 per page give 250 % 100 = 50, so
            // 250 / 100 + 1 = 3 pages, while 200 lines give exactly 2.
            if (datacount % pagesize == 0)
            {
                pagecount = datacount / pagesize;
            }
            else
            {
                pagecount = datacount / pagesize + 1;
            }
            // With generation off, only the designer's columns appear, each bound by its
            // DataPropertyName.
            dgv.AutoGenerateColumns = false;
            dgv.DataSource = dt;
        }
        public void redirectLoad()
        {
            // Image.FromFile throws when a skin file is missing under the base directory. Nothing
            // catches it here, so Load, or the save that called this method, fails.
            picclose.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/top/picture_top_close.png");
            picmin.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/top/picture_top_min.png");
            btn_outSocksave.BackgroundImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "skin001/center/btn_center_save.png");
            this.txt_fk_staff_pk.Text = staffName;
            this.txt_date.Text = createFormdate;
            this.txt_customerName.Text = costomerName;
            this.txt_outstock_number.Text = outStockNumber;
            // The header boxes and the model are refreshed from the static fields on every reload,
            // so changing those fields and calling redirectLoad switches the order shown.
            model.Fk_outstock_pk = outStockNumber;
            pagesize = 100;
            datacount = osgbll.GetDatacount(model);
            osgbll.pageindex = pageindex;
            ShowDGV(dgv_outStockGood, osgbll.Select(model, pageindex, pagesize));
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_outSocksave_Click(object sender, EventArgs e)
        {
            /******* 策略表  *******/
            _outstrategyBll.Delete(outStockNumber);
            // The existing strategy records for this order were deleted just above, so this loop
            // rebuilds them only from the grid rows as they are now.
            if (true)
            {
                for (int i = 0; i < dgv_outStockGood.Rows.Count; i++)
                {
                    if (dgv_outStockGood.Rows[i].IsNewRow)
                    {
                        continue;
                    }
                    //选择人工选择
                    if (dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString() == "人工选择")
                    {
                        // A fresh model, so no stock id, location, surplus or date of an earlier
                        // line is kept.
                        stmodel = new OutstrategyModel();
                        stmodel.Fk_outstock_number = outStockNumber;
                        stmodel.Fk_goods_number = dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString();
                        stmodel.Goods_count = dgv_outStockGood.Rows[i].Cells["outstock_count"].Value.ToString();
                        stmodel.Outstrategy_name = dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString();
                        stmodel.Outstrategy_state = dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value.ToString();
                        _outstrategyBll.Insert(stmodel);
                    }
                    //选择先进先出
                    if (dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString() == "先进先出")
                    {
                        #region 先进先出
                        // Convert.ToInt32 reads the ordered count. A blank or non-numeric count
                        // throws, and a count of 0 makes myStrategy return no rows, so no record
                        // is written.
                        int outstockgoodcount = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outstock_count"].Value);
                        DataTable outTableOrderbyXIXO = _osbll.findBystrategyXIXO(dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString());
                        // myStrategy keeps only the leading stock rows, in the query's order,
                        // whose surpluses cover the ordered count.
                        DataTable SelectTb = this.myStrategy(outTableOrderbyXIXO, outstockgoodcount);
                        // When no stock row is returned, this line gets no strategy record at all,
                        // unlike manual lines.
                        if (SelectTb.Rows.Count > 0)
                        {
                            stmodel.Fk_outstock_number = outStockNumber;
                            stmodel.Fk_goods_number = dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString();
                            stmodel.Goods_count = dgv_outStockGood.Rows[i].Cells["outstock_count"].Value.ToString();
                            stmodel.Outstrategy_name = dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString();
                            stmodel.Outstrategy_state = dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value.ToString();
                            int surplusTotal = 0;
                            for (int j = 0; j < SelectTb.Rows.Count; j++)
                            {
                                // With a single stock row, the whole ordered count is taken from
                                // it. Otherwise every row but the last takes its full surplus. For
                                // example, a count of 25 over surpluses 10, 8 and 12 writes 10, 8
                                // and then 25 - 30 + 12 = 7.
                                if (SelectTb.Rows.Count == 1)
                                {
                                    stmodel.Goods_count = Convert.ToString(outstockgoodcount);
                                }
                                else
                                {
                                    stmodel.Goods_count = SelectTb.Rows[j]["loaction_surplus"].ToString();
                                    surplusTotal += Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                    if (j == SelectTb.Rows.Count - 1)
                                    {
                                        // surplusTotal already includes this row's surplus, so it is added
                                        // back to get the remainder.
                                        stmodel.Goods_count = Convert.ToString(outstockgoodcount - surplusTotal + Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString()));
                                    }
                                }
                                // One record is inserted per chosen stock row, carrying that row's
                                // stock id, location, surplus and stock date. The column name is
                                // spelled loaction_surplus, as in the data.
                                stmodel.Loaction_surplus = Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                stmodel.Stock_pk = Convert.ToInt32(SelectTb.Rows[j]["stock_pk"].ToString());
                                stmodel.Fk_storage_pk = SelectTb.Rows[j]["fk_location_pk"].ToString();
                                stmodel.Fk_instock_date = SelectTb.Rows[j]["stock_date"].ToString();
                                _outstrategyBll.Insert(stmodel);
                            }
                        }
                        #endregion
                    }

                    //选择后进先出
                    if (dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString() == "后进先出")
                    {
                        #region 后进先出
                        // Same split as the branch above, but the stock rows come in the order
                        // findBystrategyHIXO returns.
                        int outstockgoodcount = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outstock_count"].Value);
                        DataTable dtBystrategyHIXO = _osbll.findBystrategyHIXO(dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString());
                        DataTable SelectTb = this.myStrategy(dtBystrategyHIXO, outstockgoodcount);
                        if (SelectTb.Rows.Count > 0)
                        {
                            stmodel.Fk_outstock_number = outStockNumber;
                            stmodel.Fk_goods_number = dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString();
                            stmodel.Goods_count = dgv_outStockGood.Rows[i].Cells["outstock_count"].Value.ToString();
                            stmodel.Outstrategy_name = dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString();
                            stmodel.Outstrategy_state = dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value.ToString();
                            int surplusTotal = 0;
                            for (int j = 0; j < SelectTb.Rows.Count; j++)
                            {
                                if (SelectTb.Rows.Count == 1)
                                {
                                    stmodel.Goods_count = Convert.ToString(outstockgoodcount);
                                }
                                else
                                {
                                    stmodel.Goods_count = SelectTb.Rows[j]["loaction_surplus"].ToString();
                                    surplusTotal += Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                    if (j == SelectTb.Rows.Count - 1)
                                    {
                                        stmodel.Goods_count = Convert.ToString(outstockgoodcount - surplusTotal + Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString()));
                                    }
                                }
                                stmodel.Loaction_surplus = Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                stmodel.Stock_pk = Convert.ToInt32(SelectTb.Rows[j]["stock_pk"].ToString());
                                stmodel.Fk_storage_pk = SelectTb.Rows[j]["fk_location_pk"].ToString();
                                stmodel.Fk_instock_date = SelectTb.Rows[j]["stock_date"].ToString();
                                _outstrategyBll.Insert(stmodel);
                            }
                        }
                        #endregion
                    }
                    //选择按月
                    if (dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString() == "按月")
                    {
                        #region 按月
                        int outstockgoodcount = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outstock_count"].Value);
                        // The value in the mymouth column of the first returned row selects which
                        // stock rows of this goods are used. When that query returns no rows,
                        // Rows[0] throws and the save stops.
                        DataTable maxmoth = _stockBll.selectMaxByMoth(dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString());
                        DataTable dtByMoth = _stockBll.selectbymothAndGoodsNumber(dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString(), maxmoth.Rows[0]["mymouth"].ToString());
                        DataTable SelectTb = this.myStrategy(dtByMoth, outstockgoodcount);
                        if (SelectTb.Rows.Count > 0)
                        {

                            stmodel.Fk_outstock_number = outStockNumber;
                            stmodel.Fk_goods_number = dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value.ToString();
                            stmodel.Goods_count = dgv_outStockGood.Rows[i].Cells["outstock_count"].Value.ToString();
                            stmodel.Outstrategy_name = dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value.ToString();
                            stmodel.Outstrategy_state = dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value.ToString();
                            int surplusTotal = 0;
                            for (int j = 0; j < SelectTb.Rows.Count; j++)
                            {
                                if (SelectTb.Rows.Count == 1)
                                {
                                    stmodel.Goods_count = Convert.ToString(outstockgoodcount);
                                }
                                else
                                {
                                    stmodel.Goods_count = SelectTb.Rows[j]["loaction_surplus"].ToString();
                                    surplusTotal += Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                    if (j == SelectTb.Rows.Count - 1)
                                    {
                                        stmodel.Goods_count = Convert.ToString(outstockgoodcount - surplusTotal + Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString()));
                                    }
                                }
                                stmodel.Loaction_surplus = Convert.ToInt32(SelectTb.Rows[j]["loaction_surplus"].ToString());
                                stmodel.Stock_pk = Convert.ToInt32(SelectTb.Rows[j]["stock_pk"].ToString());
                                stmodel.Fk_storage_pk = SelectTb.Rows[j]["fk_location_pk"].ToString();
                                stmodel.Fk_instock_date = SelectTb.Rows[j]["stock_date"].ToString();
                                _outstrategyBll.Insert(stmodel);
                            }

                        }
                        #endregion
                    }
                }
            }
            /******* 策略表  *******/


            DataTable dtbupdate = (DataTable)dgv_outStockGood.DataSource;//获取DataGridView的数据源
            // The bound DataTable carries the grid's edits and is passed whole to saveOrUpdate.
            // Afterwards redirectLoad rebinds from the store.
            dtbupdate.TableName = "aa";
            this.osgbll.saveOrUpdate(dtbupdate);

            redirectLoad();
        }

        //出库策略
        public DataTable myStrategy(DataTable outGoodsTb, int stockgoodCount)
        {
            // Counts rows while quantity remains. The while runs at most once per row because of
            // the break, so it acts as an if. For example, 25 over surpluses 10, 8, 12, 5 gives
            // 15, 7, -5, and then stops, so rowCount is 3. If all surpluses together fall short,
            // every row is returned.
            int rowCount = 0;
            /* 按顺序统计满足出库数量所需的库存记录条数  */
            for (int i = 0; i < outGoodsTb.Rows.Count; i++)
            {
                while (stockgoodCount > 0)
                {
                    rowCount++;
                    stockgoodCount -= Convert.ToInt32(outGoodsTb.Rows[i]["loaction_surplus"]);
                    break;
                }

            }

            // Clone copies only the columns. The first rowCount rows are then copied in, so the
            // result keeps the caller's order (first-in-first-out, last-in-first-out or by month).
            DataTable dtSample = outGoodsTb.Clone();
            for (int i = 0; i < rowCount; i++)
            {
                DataRow workRow = dtSample.NewRow();
                workRow.ItemArray = outGoodsTb.Rows[i].ItemArray;
                dtSample.Rows.Add(workRow);
            }

            return dtSample;
        }
        /// <summary>
        /// 删除单行数据表数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_outsockdelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a current cell there is no row to delete, so nothing happens.
                if (null == dgv_outStockGood.CurrentCell)
                {
                    return;
                }
                // Row.Delete marks the bound DataRow as deleted rather than removing it from the
                // table, so saveOrUpdate receives it as a deletion.
                int rowIndex = dgv_outStockGood.CurrentCell.RowIndex;
                ((DataRowView)dgv_outStockGood.Rows[rowIndex].DataBoundItem).Row.Delete();
                DataTable dtbupdate = (DataTable)dgv_outStockGood.DataSource;//获取DataGridView的数据源

                // This path sets a different TableName before saving than btn_outSocksave_Click
                // does.
                dtbupdate.TableName = "tab_movestock_goods";
                this.osgbll.saveOrUpdate(dtbupdate);

                redirectLoad();
            }
            catch
            {
            }

        }


        private void button4_Click(object sender, EventArgs e)
        {

        }

        //出库策略的选择
        private void Rdio_click(object sender, EventArgs e)
        {
            // The checks run in order and each overwrites all four fields, so if several radios
            // were checked the last matching one would win. If none is checked, the fields keep
            // their values.
            if (this.radio_strategy1.Checked)
            {
                this.strategy1 = 1;
                this.strategy2 = 0;
                this.strategy3 = 0;
                this.strategy4 = 0;
            }
            if (this.radio_strategy2.Checked)
            {
                this.strategy1 = 0;
                this.strategy2 = 2;
                this.strategy3 = 0;
                this.strategy4 = 0;
            }
            if (this.radio_strategy3.Checked)
            {
                this.strategy1 = 0;
                this.strategy2 = 0;
                this.strategy3 = 3;
                this.strategy4 = 0;
            }
            if (this.radio_strategy4.Checked)
            {
                this.strategy1 = 0;
                this.strategy2 = 0;
                this.strategy3 = 0;
                this.strategy4 = 4;
            }
        }

        private void dgv_outStockGood_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The window is created once per click. Row values reach it through its static
                // fields, which must be set before ShowDialog.
                StockCarriageWindow stockWindow = new StockCarriageWindow();
                for (int i = 0; i < dgv_outStockGood.Rows.Count; i++)
                {
                    // Any content click scans every row. Only a row whose huowei button cell is
                    // selected opens the window.
                    if (dgv_outStockGood.Rows[i].Cells["huowei"].Selected)
                    {
                        index = dgv_outStockGood.CurrentRow.Index;
                        StockCarriageWindow.stockgoodCount = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outstock_count"].Value);
                        StockCarriageWindow.stockgoodNum = Convert.ToString(dgv_outStockGood.Rows[i].Cells["fk_goods_pk"].Value);
                        StockCarriageWindow.outstock_strategy = Convert.ToString(dgv_outStockGood.Rows[i].Cells["outstock_strategy"].Value);
                        StockCarriageWindow.mygoodsnumber = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["goods_outcount"].Value);
                        StockCarriageWindow.outstock_goods_pk = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outsock_goods_pk"].Value);
                        StockCarriageWindow.outstock_goods_flag = Convert.ToString(dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value);
                        StockCarriageWindow.mybegincount = Convert.ToInt32(dgv_outStockGood.Rows[i].Cells["outstock_count"].Value);
                        stockWindow.ShowDialog();
                    }
                    // This is checked on every iteration. Once the window returns OK, redirectLoad
                    // runs for that row and again for each row after it, and each run reselects
                    // and scrolls to the remembered index.
                    if (stockWindow.DialogResult == DialogResult.OK)
                    {
                        redirectLoad();
                        dgv_outStockGood.Rows[index].Selected = true;
                        this.dgv_outStockGood.FirstDisplayedScrollingRowIndex = index;
                    }
                }
            }
            catch
            {
            }
        }

        private void dgv_outStockGood_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // The default values follow the strategy chosen through the radio buttons. Later
            // assignments overwrite earlier ones.
            e.Row.Cells["fk_goods_pk"].Value = "请选货物编号..";
            // With all of strategy1 to strategy3 at zero, the row starts as manual. If strategy4
            // is set, the last check changes it to monthly.
            if (this.strategy3 == 0 && this.strategy2 == 0 && this.strategy1 == 0)
            {
                e.Row.Cells["outstock_strategy"].Value = "人工选择";
            }
            e.Row.Cells["huowei"].Value = "查看货位";
            e.Row.Cells["fk_outstock_pk"].Value = outStockNumber;
            e.Row.Cells["outstock_goods_flag"].Value = "未处理";
            e.Row.Cells["goods_outcount"].Value = 0;
            if (this.strategy4 == 4)
            {
                e.Row.Cells["outstock_way"].Value = "按月";
            }
            if (this.strategy3 == 3)
            {
                e.Row.Cells["outstock_strategy"].Value = "人工选择";
            }
            // This runs unconditionally, so outstock_way ends as 无 even when the monthly branch
            // above set it.
            e.Row.Cells["outstock_way"].Value = "无";
            if (this.strategy2 == 2)
            {
                e.Row.Cells["outstock_strategy"].Value = "先进先出";
            }
            if (this.strategy1 == 1)
            {
                e.Row.Cells["outstock_strategy"].Value = "后进先出";
            }
            if (this.strategy4 == 4)
            {
                e.Row.Cells["outstock_strategy"].Value = "按月";
            }
        }

        private void dgv_outStockGood_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (this.strategy3 == 3)
            {
            }
            if (this.strategy2 == 2)
            {
            }
            if (this.strategy1 == 1)
            {
            }
            if (this.strategy4 == 4)
            {
            }
        }

        private void dgv_outStockGood_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Column indexes follow the order of the designer's AddRange: 6 is
                // outstock_strategy and 9 is outstock_way. Inserting a column before them shifts
                // both.
                if (e.ColumnIndex == 6)
                {
                    DataGridViewCell dgvcell = dgv_outStockGood.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    Rectangle rect = dgv_outStockGood.GetCellDisplayRectangle(dgvcell.ColumnIndex, dgvcell.RowIndex, true);

                    this.cbb_strategy.Location = rect.Location;
                    this.cbb_strategy.Size = rect.Size;
                    // The cast to string throws for a non-string value such as DBNull. The catch
                    // swallows it, so for column 6 the combo box stays hidden, since Visible is
                    // set only after the cast.
                    comfirmComboBoxValue(cbb_strategy, (string)dgvcell.Value);
                    cbb_strategy.Visible = true;
                }
                if (e.ColumnIndex == 9)
                {
                    // For column 9, Visible is set before the cast, so a failing cast leaves the
                    // combo box showing with its previous text.
                    cbb_outstockway.Visible = true;
                    DataGridViewCell dgvcell = dgv_outStockGood.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    Rectangle rect = dgv_outStockGood.GetCellDisplayRectangle(dgvcell.ColumnIndex, dgvcell.RowIndex, true);

                    this.cbb_outstockway.Location = rect.Location;
                    this.cbb_outstockway.Size = rect.Size;
                    comfirmComboBoxValue(cbb_outstockway, (string)dgvcell.Value);
                }
            }
            catch
            {
            }

        }

        private void dgv_outStockGood_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 6)
                {
                    DataGridViewCell dgvcell = dgv_outStockGood.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    // The combo box's text is written back whether or not the user changed it, and
                    // it may be free text that is not in the list.
                    dgvcell.Value = cbb_strategy.Text;
                    cbb_strategy.Visible = false;
                }
                if (e.ColumnIndex == 9)
                {
                    DataGridViewCell dgvcell = dgv_outStockGood.Rows[e.RowIndex].Cells[9];
                    dgvcell.Value = cbb_outstockway.Text;
                    cbb_outstockway.Visible = false;
                }
            }
            catch
            {
            }
        }
        //下拉框   名字:combox name  单元格值:cell value
        private void comfirmComboBoxValue(ComboBox com, string cellValue)
        {
            // Clearing the index first stops the previous cell's selection from lingering. A null
            // cell value leaves the text empty.
            com.SelectedIndex = -1;
            if (cellValue == null)
            {
                com.Text = "";
                return;
            }
            // The text is set even when no item matches. A matching item is then also selected.
            com.Text = cellValue;
            foreach (var item in com.Items)
            {
                if ((string)item == cellValue)
                {
                    com.SelectedItem = item;
                }
            }
        }
        private void UnderCarriageGoods_Shown(object sender, EventArgs e)
        {
            // Clears the grid's initial selection so no row appears selected when the form opens.
            this.dgv_outStockGood.ClearSelection();
        }

        private void UnderCarriageGoods_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The order is marked complete only when every grid row has shipped count equal to
                // ordered count, compared as text. shippedRows reaches Rows.Count only on the last
                // matching row, so one unequal row keeps the order open. An empty grid never marks
                // it.
                int shippedRows = 0;
                for (int i = 0; i < dgv_outStockGood.Rows.Count; i++)
                {
                    if (this.dgv_outStockGood.Rows[i].Cells["goods_outcount"].Value.ToString() == this.dgv_outStockGood.Rows[i].Cells["outstock_count"].Value.ToString())
                    {
                        shippedRows++;
                        if (shippedRows == this.dgv_outStockGood.Rows.Count)
                        {
                            this._osfbll.updateOutStockFromNumber(outStockNumber);
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void groupBox3_Enter(object sender, EventArgs e)
        {

        }

        private void dgv_outStockGood_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Each formatting event recolors every row, one row at a time: light red for 未处理 and
            // light green for 已出库. Rows with other flags keep whatever color they already have.
            for (int i = 0; i < dgv_outStockGood.Rows.Count; i++)
            {
                if (Convert.ToString(dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value) == "未处理")
                {
                    dgv_outStockGood.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(255, 192, 192);
                }
                if (Convert.ToString(dgv_outStockGood.Rows[i].Cells["outstock_goods_flag"].Value) == "已出库")
                {
                    dgv_outStockGood.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 192);
                }
            }
        }

        private void dgv_outStockGood_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Column 4 is outstock_count. The entered count is checked against the stock total
                // for the row's goods.
                if (e.ColumnIndex == 4)
                {
                    string goodsNumber = dgv_outStockGood.Rows[e.RowIndex].Cells["fk_goods_pk"].Value.ToString();
                    int stockCount = _stockBll.SelectStockcountBygoods(goodsNumber);
                    DataGridViewCell dgvcell = dgv_outStockGood.Rows[e.RowIndex].Cells[4];
                    if (stockCount < Convert.ToInt32(dgvcell.Value))
                    {
                        MessageBox.Show("输入的出库数量大于库存，请从新输入！！！最多能输入" + stockCount);
                        // Setting the cell to 0 raises this handler again for the same cell. When
                        // stock is zero, that nested call and this one both show the not-in-stock
                        // message.
                        dgvcell.Value = 0;
                    }
                    if(stockCount == 0)
                    {
                        MessageBox.Show("库存中不存在该货物");
                    }
                }
            }
            catch
            {
            }
        }
        #region 移动窗口

        private void panel7_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // For example, pressing at (40, 12) inside the panel stores (-40, -12). With the
                // cursor at screen point (500, 300), the form moves to (460, 288).
                int xOffset = -e.X;
                int yOffset = -e.Y;
                this.mouseOffset = new Point(xOffset, yOffset);
                isMouseDown = true;
            }
        }

        private void panel7_MouseMove(object sender, MouseEventArgs e)
        {
            // The form moves only between a left-button press and release on panel7.
            if (isMouseDown)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouseOffset.X, mouseOffset.Y);
                this.Location = mousePos;
            }
        }

        private void panel7_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = false;
            }
        }
        private void picclose_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which decides whether the order is marked complete.
            this.Close();
        }

        #endregion 移动窗口
    }
}
