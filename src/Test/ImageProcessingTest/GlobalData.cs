/*
 * Keeps process-wide lookup tables in a class outside any namespace: a static name-to-code
 * dictionary built once when the type initialises, and a second dictionary with no initializer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Codes 0 to 11 follow the IS_RET order, and 500 falls outside it. The default comparer makes keys
/// case-sensitive, and the indexer throws KeyNotFoundException for an unknown name.
/// </summary>
class LookupTables
{
    //异常标志信息值
    internal static Dictionary<String, Int32> IdsByName = new Dictionary<String, Int32>()
    {
        {"IS_RET_OK",0},                                                //成功
        {"IS_RET_ERR_OUTOFMEMORY",1},                                   //内存不足
        {"IS_RET_ERR_STACKOVERFLOW",2},                                 //堆栈溢出
        {"IS_RET_ERR_NULLREFERENCE",3},                                 //空引用异常
        {"IS_RET_ERR_ARGUMENTOUTOFRANGE",4},                            //参数超出限制
        {"IS_RET_ERR_PRAMISMATCH",5},                                   //参数不匹配
        {"IS_RET_ERR_DIVIDE_BY_ZERO",6},                                //除数为0
        {"IS_RET_ERR_INDEXOUTOFRANGLE",7},                              //索引时超出范围
        {"IS_RET_ERR_NOTSUPPORTED",8},                                  //不支持的操作
        {"IS_RET_ERR_OVERFLOW",9},                                      //支持的溢出
        {"IS_RET_ERR_FILENOTFOUND",10},                                 //没有找到文件
        {"IS_RET_ERR_UNKNOWN",11},                                      //未知的异常
        {"RETRUN_CODE_ERROR_INVALID_PARAM",500}                         //传入参数无效
    };

    /// <summary>
    /// Holds null until some code assigns it.
    /// </summary>
    internal static Dictionary<String, Int32> CodesByName;
}
