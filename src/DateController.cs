/*
 * An ASP.NET Core API controller over date records and their NumberOfTimes rows, all read and
 * written through one WelvetoContext held for the controller's lifetime. It can list dates a page
 * at a time, add a date whose Date value is not yet stored, update or create NumberOfTimes rows
 * while touching the parent date, and fetch dates with their ordered NumberOfTimes rows by id or
 * by a list of Date strings. Each action catches exceptions and returns the exception message
 * instead, so a caller receives data, a bool, or error text.
 */
using Welveto.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Welveto.Api
{
    [Route("api/[controller]")]
    [ApiController]
    public class DateController : ControllerBase, IDisposable
    {
       
        /// <summary>
        /// One context per controller instance; every action shares it, and Dispose releases it.
        /// </summary>
        private WelvetoContext _context = new WelvetoContext();
        //هیستوری تاریخ
        [HttpPost]
        [Route("all")]
        public dynamic GetAll(dynamic objs)
        {
            try
            {
                // Page is zero-based: Page 2 with Size 10 skips 20 rows and returns rows 21 to 30
                // of the list, newest CardinalNumber first.
                int Page = objs.Page;
                int Size = objs.Size;

                var welveto = from i in _context.Dates
                            orderby i.CardinalNumber descending
                            select new
                            {
                                i.Id,
                                i.Date,
                                i.CreatedAt,
                                i.UpdatedAt
                            };
                return welveto.Skip(Page * Size).Take(Size);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        [HttpPost]
        [Route("add")]
        public dynamic Add(Dates dates)
        {
            try
            {
                dates.CreatedAt = DateTime.Now;
                dates.UpdatedAt = DateTime.Now;
                // A date whose Date value already exists is not added; the call returns false and
                // saves nothing.
                if (_context.Dates.Where(m => m.Date == dates.Date).Count() > 0) { return false; }
                _context.Dates.Add(dates);
                _context.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }


        }
        [HttpPost]
        [Route("edit/{id}")]
        public async Task<dynamic> UpdateData(dynamic obj, int id)
        {
            try
            {
                // Each item in Lists describes one NumberOfTimes row to update or create.
                List<dynamic> Lists = obj.Lists.ToObject<List<dynamic>>();
                // When no date has this id, FindAsync gives null, the next line throws, and the
                // caught message is returned before anything is saved.
                var Dates = await _context.Dates.FindAsync(id);
                Dates.UpdatedAt = DateTime.Now;
                foreach (var item in Lists)
                {
                    NumberOfTimes _NumberOfTimes = new NumberOfTimes();
                    // An ID above zero names an existing row, of which only InputNumber and
                    // UpdatedAt change; an ID of zero or below creates a row from the item's own
                    // fields, including its DateId rather than the route id.
                    int id_time = item.ID;
                    if (id_time > 0)
                    {
                        var numberOfTimes = await _context.NumberOfTimes.FindAsync(id_time);
                        numberOfTimes.InputNumber = item.InputNumber;
                        numberOfTimes.UpdatedAt = DateTime.Now;
                    }
                    else
                    {

                        _NumberOfTimes.Name = item.Name;
                        _NumberOfTimes.DateId = item.DateId;
                        _NumberOfTimes.CreatedAt = DateTime.Now;
                        _NumberOfTimes.UpdatedAt = DateTime.Now;
                        _NumberOfTimes.InputNumber = item.InputNumber;
                        _NumberOfTimes.CardinalNumber = item.CardinalNumber;
                        await _context.NumberOfTimes.AddAsync(_NumberOfTimes);
                    }

                }
                // One SaveChangesAsync writes the parent's timestamp, all edits and all inserts
                // together.
                await _context.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        [HttpGet]
        [Route("{id}")]
        public dynamic GetById(int id)
        {
            try
            {
                // Matching on Id yields at most one date; its NumberOfTimes rows are ordered by
                // Name.
                return _context.Dates.Where(m => m.Id == id).OrderBy(m => m.CardinalNumber).Select(i => new
                {
                    i.Id,
                    i.Date,
                    i.CreatedAt,
                    i.UpdatedAt,
                    NumberOfTimes = i.NumberOfTimes.Where(m => m.DateId == id).OrderBy(m => m.Name).Select(n => new
                    {
                        n.Id,
                        n.Name,
                        n.CreatedAt,
                        n.UpdatedAt,
                        n.InputNumber
                    })
                });
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        [HttpPost]
        [Route("day")]
        public dynamic GetByDate(dynamic obj)
        {
            try
            {
                // Lists holds Date strings to match exactly; strings with no stored date add
                // nothing, and an empty list yields an empty result.
                List<string> Lists = obj.Lists.ToObject<List<string>>();
                return from i in _context.Dates
                            where Lists.Any(l => l == i.Date)
                            orderby i.CardinalNumber descending
                            select new
                            {
                                i.Id,
                                i.Date,
                                i.CreatedAt,
                                i.UpdatedAt,
                                i.Day,
                                i.Month,
                                i.Year,
                                NumberOfTimes = i.NumberOfTimes.Where(m => m.DateId == i.Id).OrderBy(m => m.Name).Select(n => new
                                {
                                    n.Id,
                                    n.Name,
                                    n.CreatedAt,
                                    n.UpdatedAt,
                                    n.InputNumber
                                })
                            };
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Called when the controller is disposed, so the context's connection is released.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }
    }
}
