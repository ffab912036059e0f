-- The MySQL tables that MysqlBusiness reads and writes.
create table if not exists userinfo(
    email varchar(255) not null,
    sysinfo text,
    status int,
    regtime datetime not null default current_timestamp
);
create table if not exists priv_mode(
    email varchar(255) not null,
    modename varchar(255) not null,
    validitydate datetime
);
