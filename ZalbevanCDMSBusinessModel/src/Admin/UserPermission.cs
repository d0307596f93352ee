/*
 * Describes menu access: UserPermission holds one menu's id, name, code and parent with its view,
 * add, update, delete and print permissions as strings, AppMenu names the menu codes, and
 * ActionEnum numbers the five actions from 0 to 4.
 */
namespace Zalbevan.CDMS.BusinessModel.Admin
{
    public class UserPermission
    {
        public int MenuId { get; set; }

        public string MenuName { get; set; }

        public string MenuCode { get; set; }

        /// <summary>
        /// The permission values are strings, not bools, so they are compared as text.
        /// </summary>
        public string CanView { get; set; }

        public string CanAdd { get; set; }

        public string CanUpdate { get; set; }

        public string CanDelete { get; set; }

        public string CanPrint { get; set; }

        public int ParentId { get; set; }
    }
    /// <summary>
    /// Members take implicit values from 0 in declared order, so inserting or reordering one shifts
    /// the number of every later member; gaps such as Serv44 and Spar38 are absent names, not
    /// reserved numbers.
    /// </summary>
    public enum AppMenu
    {
        CUSTCD, ENQDAT, INPLAN, MKTSHA, PROGRP, SALTRN, ALTSAL, CRCAMP, DLRTGT, ENDRES, ENNPCC, ENPDCC, ENQCLS, EXTSTO, FOLDRY, OPRKOJ, PROREA,
        PWCCCH, RTOCOL, RTODET, RTOSUM, SALTGT, SFAENT, TEHTAR, VFSACT, SLSINW, SLSOUW, SLSSAL, SLSTAR,
        MSSPLS, SALCRT, SLSADA, SLSALL, SLSCTN, SLSDAL, SLSDNT, SLSDTN, SLSGAP, SLSGRN, SLSHAC, SLSICL, SLSINV,
        SLSPDI, SLSPIN, SLSPUO, SLSPUR, SLSQUO, SLSR51, SLSSAD, SLSSAR, SLSSAS, SLSSIQ, SLSSOR, SLSSTF, SLSSTQ,
        SLSTAD, SLSTAS, SLSTAT, Serv20, Serv21, SHREEM, PARTST, PDINSP, SERPKS, SERPRO, Serv25, Serv26, Serv27,
        Serv28, Serv29, Serv30, Serv31, Serv32, Serv33, Serv34, Serv35, Serv36, Serv37, Serv38, Serv39, Serv40,
        Serv41, Serv42, Serv43, Serv45, Serv46, Serv47, Serv48, Serv49, Serv50, Serv51, Serv52, Serv53, Serv54, Serv55, Serv56,
        Serv57, Serv58, Serv59, Serv60, Serv61, Serv62, Serv65, Serv68, Serv69, Serv70, SERV71, SHREEK, SHREER, SHROLD, SHRSPL, SLSINS,
        Spar10, Spar11, Spare9, ECATLC, ECATON, Spar14, Spar15, Spar16, Spar17, Spar18, Spar19, Spar20,
        Spar21, Spar22, Spar23, Spar24, Spar25, Spar26, Spar27, Spar28, Spar29, Spar30, Spar31, Spar32, Spar33,
        Spar34, Spar35, Spar36, Spar37, Spar39, Spar40, Spar41, Spar42, Spar43, Spar44, Spar45, Spar46, Spar47, Spar48, Spar49, Spar50, SPARGP
    }

    public enum ActionEnum
    {
        /// <summary>
        /// Explicit values fix each action's number whatever the declaration order.
        /// </summary>
        View = 0,
        Add = 1,
        Update = 2,
        Delete = 3,
        Print = 4,

    }
}
